/*
 * Holds a bonus cooldown and weighted items as asset data; Items is settable from code, and a
 * context-menu command drops the first item.
 */
using UnityEngine;


public class BonusConfig : ScriptableObject
{
    #region Fields

    [SerializeField]
    private int cooldown = default;

    [SerializeField]
    private WeightItem[] items = default;

    #endregion

    #region Properties

    public int Cooldown => this.cooldown;

    public WeightItem[] Items
    {
        get => this.items;
        set => this.items = value;
    }

    #endregion

    #region Methods

    [ContextMenu("Remove First")]
    public void RemoveFirst()
    {
        int iLength = this.items.Length;
        // Three items become two, with old slots 1 and 2 moving to 0 and 1.
        WeightItem[] items = new WeightItem[iLength - 1];
        for (int i = 1; i < iLength; i++)
        {
            items[i - 1] = this.items[i];
        }

        this.items = items;
    }

    #endregion
}
