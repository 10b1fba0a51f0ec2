/*
 * Fills one entry of a more-apps list from a MoreVo record. SetItem writes the shortened title and
 * description, adds extra star objects and starts a coroutine that downloads the thumbnail into a
 * sprite. The texture and sprite from that coroutine stay in fields so DestroyItem can free them
 * along with the object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class Item : MonoBehaviour {
	
	const int TITLE_CHAR_LIMIT = 15;
	const int DES_CHAR_LIMIT = 60;
	private MoreVo item;
	 public Text Description;
	 public Text Title;
	 public Image image;
	 public GameObject Star;

	 Sprite sprite;
	 Texture2D text2d;

	 WWW www;
	 
	 public void SetItem(MoreVo _item)
	 {
	 	item = _item;
		Description.text = getLimit(item.description,DES_CHAR_LIMIT);
		Title.text = getLimit(item.title,TITLE_CHAR_LIMIT);
		// int.Parse throws on a star value that is not an integer, so SetItem stops before the
		// image load starts.
		setStar(int.Parse(item.star));
		StartCoroutine(LoadImage());
	 }
	 
	 private void setStar(int stars)
	 {
		GameObject star;
		RectTransform rect;
		
		// Creates stars - 1 copies of Star, each shifted 15 units times its index along y in
		// landscape or along x otherwise. For example, stars = 3 gives offsets 15 and 30, and
		// stars of 1 or less gives none.
		if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft || Input.deviceOrientation == DeviceOrientation.LandscapeRight)
		{
			for(int i=1 ; i<stars ; i++)
			{
				star = Instantiate(Star);
				star.transform.SetParent(transform, false);
				rect = star.GetComponent<RectTransform>();			
				rect.anchoredPosition = new Vector2( rect.anchoredPosition.x, (rect.anchoredPosition.y + TITLE_CHAR_LIMIT*i));
			}
		}
		else 
		{
			for(int i=1 ; i<stars ; i++)
			{
				star = Instantiate(Star);
				star.transform.SetParent(transform, false);				
				rect = star.GetComponent<RectTransform>();			
				rect.anchoredPosition = new Vector2( (rect.anchoredPosition.x + TITLE_CHAR_LIMIT*i), rect.anchoredPosition.y);
			}
		}
	 }


	 IEnumerator LoadImage()
	 {
		string URL = item.thumbnailUrl;
		if(URL.LastIndexOf (".") == 4) URL = string.Empty;		
		www = new WWW(URL);
		yield return www;
        if (www.error == null )
        {	
		// The 1x1 size is a placeholder; LoadImage resizes the texture to the decoded image, whose
		// full size the sprite rect then uses.
		text2d = new Texture2D(1, 1,TextureFormat.ATC_RGB4, false);
		text2d.LoadImage(www.bytes);
		yield return new WaitForSeconds(0.5f);
		sprite = Sprite.Create(text2d, new Rect(0, 0, text2d.width, text2d.height), new Vector2(0.5f,0.5f));
		sprite.name = item.title;		
		image.sprite = sprite;
		Destroy(transform.GetChild(1).gameObject);
        www.Dispose();
        }
	 }
	 
	/// <summary>
	/// gioi han text des
	/// </summary>
	/// <param name="input"></param>
	/// <param name="limit"></param>
	/// <returns></returns>
	private string getLimit(string input, int limit)
	{
		// A string of exactly limit characters still gets the suffix: a 15-character title becomes
		// those 15 characters plus three dots.
		if (input.Length >= limit)
		{
			return input.Substring(0,limit) + "...";
		}else return input;
	}
	
	public void DestroyItem()
	{
		Destroy(sprite);
		Destroy(text2d);
		Destroy(gameObject);
	}

	public void ItemClick()
	{
		Application.OpenURL(item.appUrl);
	}
}
