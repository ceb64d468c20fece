/*
 * Stores two integer settings set in the Unity Inspector and exposes them read-only.
 */
using UnityEngine;

public class SocialConfig : ScriptableObject
{
    [SerializeField]
    private int rateFrequency;

    [SerializeField]
    private int rateCooldown;

    public int RateFrequency => rateFrequency;
    public int RateCooldown => rateCooldown;
}
