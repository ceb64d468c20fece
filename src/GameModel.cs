using System;

/// <summary>
/// Only the tutorial flag is saved; the run's score, candy and over flag live for the session.
/// </summary>
[Serializable]
public class GameModel
{
	public bool tutorial = true;
	[NonSerialized]
	public int score;
	[NonSerialized]
	public int candy;
	[NonSerialized]
	public bool over;
}
