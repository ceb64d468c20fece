/*
 * Serializable free-gift state; only the next-open time is saved, while the drawn item and
 * weighted list are NonSerialized and rebuilt at runtime.
 */
using System;

[Serializable]
public class BonusModel
{
    public int time;
    [NonSerialized]
    public WeightItem bonus;
    [NonSerialized]
    public WeightList items;
}
