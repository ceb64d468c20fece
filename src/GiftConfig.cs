/*
 * Holds a required score and a WeightItem array that Items can replace and RemoveFirst can trim.
 */
using UnityEngine;

public class GiftConfig : ScriptableObject
{
    [SerializeField] private int requireScore;
    [SerializeField] private WeightItem[] items;

    public int RequireScore => requireScore;
    public WeightItem[] Items { get => items; set => items = value; }

    /// <summary>
    /// Runs from the Inspector context menu and needs at least one item. It copies every item after
    /// the first into a new, shorter array, so [a, b, c] becomes [b, c].
    /// </summary>
    [ContextMenu("Remove First")]
    public void RemoveFirst()
    {
        int length = this.items.Length;
        WeightItem[] items = new WeightItem[length - 1];
        for (int index = 1; index < length; ++index)
        {
            items[index - 1] = this.items[index];
        }
        this.items = items;
    }
}
