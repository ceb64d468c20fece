/*
 * Stores an array of animation curves and two speed values as an asset, exposed through read-only
 * getters.
 */
using UnityEngine;

public class GameConfig : ScriptableObject
{
    [SerializeField] private AnimationCurve[] paths;
    [SerializeField] private float characterSpeed;
    [SerializeField] private float giftSpeed;

    public AnimationCurve[] Paths => paths;
    public float CharacterSpeed => characterSpeed;
    public float GiftSpeed => giftSpeed;
}
