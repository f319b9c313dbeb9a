/// <summary>
/// An empty serializable class; the scene sets VGLib.InstallApp to an empty list of it.
/// </summary>
[System.Serializable]
public class InstallItem
{
}
