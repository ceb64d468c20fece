/*
 * Stores an achievement's id, name, type and target as serialized asset data, read through
 * getter-only properties; the Switch context-menu command blanks the id.
 */
using UnityEngine;


public class AchievementConfig : ScriptableObject
{
    #region Fields

    [SerializeField]
    private string id = default;

    [SerializeField]
    private string name = default;

    [SerializeField]
    private string type = default;

    [SerializeField]
    private int target = default;

    #endregion

    #region Properties

    public string ID => this.id;

    public string Name => this.name;

    public string Type => this.type;

    public int Target => this.target;

    #endregion

    #region Methods

    /// <summary>
    /// Clears the id to an empty string.
    /// </summary>
    [ContextMenu("Switch")]
    public void Switch()
    {
        // Name, type and target keep their values.
        this.id = string.Empty;
    }

    #endregion
}
