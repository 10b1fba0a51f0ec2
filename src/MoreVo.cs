/// <summary>
/// Serializable record of one app listing: title, description, star, thumbnail and app URLs.
/// </summary>
[System.Serializable]
public class MoreVo
{
	public string title;
	public string description;
	public string star;
	public string thumbnailUrl;
	public string appUrl;
}
