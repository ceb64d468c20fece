/*
 * Gift state: only the multiplier is saved, not the drawn gift or its weighted list.
 */
using System;

[Serializable]
public class GiftModel
{
	public int multiplier;
	[NonSerialized]
	public WeightItem gift;
	[NonSerialized]
	public WeightList items;
}
