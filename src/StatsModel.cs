/*
 * Serializable set of string fields for attribution and device identifiers.
 */
using System;

[Serializable]
public class StatsModel
{
	public string campaign;
	
	public string mediaSource;
	
	public string deviceToken;
	
	public string registrationID;
	
	public string advID;
	
	public string clientVersion;
}
