/*
 * Serializable settings and reward data. DataInfo and RewardInfo build each nested object in their
 * constructors, so that code such as VGLib can read dataInfo.adsUnity or rewardInfo.video_reward
 * without first checking for null.
 */
using UnityEngine;

[System.Serializable]
public class FacebookInvite
{
	public string message;	
}

[System.Serializable]
public class NumberLevelPassedToRate
{
	public string package_name_android;
	public string link_rate_ios;
	/// <summary>
	/// The rate condition is stored as text with a default of "10", so any code that compares it
	/// with a number must parse it first.
	/// </summary>
	public string rate_condition = "10";
}

[System.Serializable]
public class ShowFullScreenStartApp
{
	public Sprite image;
	public string url;
}

[System.Serializable]
public class DataInfo
{
	public FacebookShare facebook_share;
	public TwiterShare twiter_share;
	public FacebookInvite facebook_invite;
	public NumberLevelPassedToRate number_level_passed_to_rate;
	public AdsUnity adsUnity;
	public ShowFullScreenStartApp showFullScreen;

	/// <summary>
	/// Every nested settings object starts empty here. Values set in the Inspector or loaded by
	/// serialization then fill its fields.
	/// </summary>
	public DataInfo()
	{
		this.facebook_share = new FacebookShare ();
		this.twiter_share = new TwiterShare ();
		this.facebook_invite = new FacebookInvite ();
		this.number_level_passed_to_rate = new NumberLevelPassedToRate ();
		this.adsUnity = new AdsUnity ();
		this.showFullScreen = new ShowFullScreenStartApp ();
	}
}

[System.Serializable]
public class RewardInfo
{
	public RateReward rate_reward;
	public VideoReward video_reward;
	
	public RewardInfo()
	{
		this.rate_reward = new RateReward ();
		this.video_reward = new VideoReward ();
	}
}

[System.Serializable]
public class AdsUnity{
	public string unityAdsAndroid;
	public string unityAdsIOS;
	public int coin;
	public bool isTest;
	/// <summary>
	/// VGLib uses this zone name when it checks for and shows a rewarded ad.
	/// </summary>
	public string rewardedVideoZone = "rewardedVideoZone";
}

[System.Serializable]
public class FacebookShare
{
	public string link;
	public string name;
	public string caption;
	public string description;
	public string picture;
}

[System.Serializable]
public class TwiterShare
{
	public string message;
	public Texture2D twitterImage;
}

[System.Serializable]
public class RateReward
{
}

[System.Serializable]
public class VideoReward
{
	/// <summary>
	/// VungleController adds this many coins when a Vungle ad ends.
	/// </summary>
	public int coin;
}
