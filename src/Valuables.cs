/*
 * Shared game constants, plus two static fields that any code can change: RenderScaleDef and
 * CURRENT_INDEX.
 */
using UnityEngine;

public class Valuables : MonoBehaviour
{
	public enum POWERITEM{ITEM1,ITEM2,ITEM3,ITEM4}
	public const string AssetPath = "Assets/Resources/Maps/";
	public const float DROPSPEED = 10f;
	public const float DefaultY = 11f;
	public static Vector3 RenderScaleDef = new Vector3(0.9f,0.9f,1f);
	public static int CURRENT_INDEX = 0;
	public const string PITEM_TAG = "poweritem";
	public const string JEWEL_TAG = "Jewel";
	public const string CELLTAG = "celleffect";
	public const float ITEMAROUND = 0.3f;
}
