/*
 * Holds a required candy amount and a WeightItem array that only RemoveFirst, run from the
 * Inspector context menu, can change.
 */
using UnityEngine;

public class PrizeConfig : ScriptableObject
{
    [SerializeField] private int requireCandy;
    [SerializeField] private WeightItem[] items;

    public int RequireCandy => requireCandy;
    public WeightItem[] Items => items;

    /// <summary>
    /// Needs at least one item; each item after the first moves down one index, so [a, b, c]
    /// becomes [b, c].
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
