/*
 * Social state: rate, disconnect and time are saved; finishCount lasts only for the session.
 */
using System;

[Serializable]
public class SocialModel
{
	public bool rate;
	public bool disconnect;
	public int time;
	[NonSerialized]
	public int finishCount;
}
