/*
 * Serializable ad settings: a no-ads flag, network, frequency, and cooldowns and times for
 * interstitial and incentivized ads.
 */
using System;

[Serializable]
public class AdvertismentModel
{
	public bool noAds;
	public string network;
	public int frequency;
	public int interstitialCooldown;
	public int incentivizedCooldown;
	public int interstitialTime;
	public int incentivizedTime;
}
