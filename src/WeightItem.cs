using System;
using UnityEngine;

/// <summary>
/// One entry of a weighted draw: Type says whether Value (candy) or Key (a character ID) is given.
/// </summary>
[Serializable]
public class WeightItem
{
	[SerializeField] private string key;
	[SerializeField] private string type;
	[SerializeField] private int value;
	[SerializeField] private string title;
	[SerializeField] private Sprite icon;
	[SerializeField] private float weight;

	public string Key => key;
	public string Type => type;
	public int Value => value;
	public string Title => title;
	public Sprite Icon => icon;
	public float Weight => weight;
}
