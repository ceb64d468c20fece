using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws one item at random, each in proportion to its weight; items weighing 0 or less are never
/// drawn.
/// </summary>
public class WeightList
{
	private List<WeightItem> items;
	private float total;

	public WeightList(IEnumerable<WeightItem> items)
	{
		this.items = new List<WeightItem>(items);

		foreach (WeightItem item in this.items)
		{
			total += Mathf.Max(0f, item.Weight);
		}
	}

	public WeightItem Get()
	{
		float value = Random.value * total;
		WeightItem result = null;

		foreach (WeightItem item in items)
		{
			if (item.Weight > 0f)
			{
				result = item;
				value -= item.Weight;

				if (value <= 0f)
				{
					break;
				}
			}
		}

		return result;
	}
}
