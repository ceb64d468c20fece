/*
 * Holds one character's settings as a Unity asset: identifying strings, a title and two icons,
 * movement numbers, an array of animation curves, and references to a GiftView and a
 * CharacterView. Every field is exposed only through a read-only getter, so outside code cannot
 * reassign the fields.
 */
using UnityEngine;

public class CharacterConfig : ScriptableObject
{
    [SerializeField] private string id;
    [SerializeField] private string locationID;
    [SerializeField] private string purchaseID;

    [SerializeField] private string title;
    [SerializeField] private Sprite lockedIcon;
    [SerializeField] private Sprite unlockedIcon;

    [SerializeField] private float speed;
    /// <summary>
    /// The min and max pairs are stored exactly as entered in the Inspector; nothing here checks
    /// that a minimum is not above its maximum.
    /// </summary>
    [SerializeField] private float minHeight;
    [SerializeField] private float maxHeight;
    [SerializeField] private float minAngle;
    [SerializeField] private float maxAngle;
    [SerializeField] private AnimationCurve[] tracks;

    [SerializeField] private GiftView gift;
    [SerializeField] private CharacterView character;

    public string ID => id;
    public string LocationID => locationID;
    public string PurchaseID => purchaseID;
    public string Title => title;
    public Sprite LockedIcon => lockedIcon;
    public Sprite UnlockedIcon => unlockedIcon;

    public float Speed => speed;
    public float MinHeight => minHeight;
    public float MaxHeight => maxHeight;
    public float MinAngle => minAngle;
    public float MaxAngle => maxAngle;
    /// <summary>
    /// The getter returns the serialized array itself, so a caller that writes to its elements
    /// changes the asset's data.
    /// </summary>
    public AnimationCurve[] Tracks => tracks;

    public GiftView Gift => gift;
    public CharacterView Character => character;
}
