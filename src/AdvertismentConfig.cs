/*
 * Holds advertising settings as serialized asset data: publisher and product ids, an ads
 * frequency, two cooldowns, a video reward and weight, and launch and finish tags, each read
 * through a getter-only property.
 */
using UnityEngine;


public class AdvertismentConfig : ScriptableObject
{
    #region Fields

    [SerializeField]
    private string publisherID = default;

    [SerializeField]
    private string productID = default;

    [SerializeField]
    private int adsFrequency = default;

    [SerializeField]
    private int interstitialCooldown = default;

    [SerializeField]
    private int incentivizedCooldown = default;

    [SerializeField]
    private int videoReward = default;

    /// <summary>
    /// The Range attribute bounds the inspector slider to 0 through 1; this class does no other
    /// check on the value.
    /// </summary>
    [Range(0, 1)]
    [SerializeField]
    private float videoWeight = default;

    [SerializeField]
    private string launchTag = default;

    [SerializeField]
    private string finishTag = default;

    #endregion

    #region Properties

    public string PublisherID => this.publisherID;

    public string ProductID => this.productID;

    public int AdsFrequency => this.adsFrequency;

    public int InterstitialCooldown => this.interstitialCooldown;

    public int IncentivizedCooldown => this.incentivizedCooldown;

    public int VideoReward => this.videoReward;

    public float VideoWeight => this.videoWeight;

    public string LaunchTag => this.launchTag;

    public string FinishTag => this.finishTag;

    #endregion
}
