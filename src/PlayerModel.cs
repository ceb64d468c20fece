/*
 * Serializable player record of scores, candy, play counters, signup time and a record flag, all
 * starting at zero or false.
 */
using System;

[Serializable]
public class PlayerModel
{
    public int bestScore = 0;
    public int totalScore = 0;
    public int candy = 0;
    public int dayCount = 0;
    public int gameCount = 0;
    public int sessionCount = 0;
    public int signupTime = 0;
    public bool record = false;
}
