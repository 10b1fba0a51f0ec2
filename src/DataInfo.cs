/// <summary>
/// Serializable shape holding a thumbnail URL and a nested level-ads URL and image.
/// </summary>
[System.Serializable]
public class DataInfo
{
	public string thumbnailUrl;
	public LevelAds levelAds;

	[System.Serializable]
	public class LevelAds
	{
		public string url;
		public string image;
	}
}
