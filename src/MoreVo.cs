using UnityEngine;

/// <summary>
/// One app of the more-apps list. star is a whole number as text.
/// </summary>
[System.Serializable]
public class MoreVo
{
	public string title;
	public string description;
	public string star;
	public Sprite thumbnailUrl;
	public string appUrl;
}
