/*
 * When online, shows the level-ads button only if VGLib's level ad has both a URL and an image;
 * offline leaves the button unchanged.
 */
using UnityEngine;

public class SetButtonLevelAds : MonoBehaviour 
{
	public GameObject buttonLevelAds;
		
	void Start () 
	{
		if (VGLib.vgLib.IsInternetConnection())
		{
			if (!string.IsNullOrEmpty (VGLib.vgLib.dataInfo.levelAds.url) && !string.IsNullOrEmpty (VGLib.vgLib.dataInfo.levelAds.image))
				buttonLevelAds.SetActive (true);
			else 
				buttonLevelAds.SetActive (false);
		}
	}
}
