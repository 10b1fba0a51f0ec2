/*
 * Builds the more-apps panel from VGLib's MoreApp list when ShowMoreApp runs. The Spawner
 * coroutine sizes the container for the device orientation, then places one Item per entry, one
 * per frame, in pairs that alternate two prefabs. HideMoreApp tears each spawned item down through
 * Item.DestroyItem and deactivates the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoreApp : MonoBehaviour {

	public List<GameObject> MoreAppItem;
	public GameObject[] ItemPrefab;
	public GameObject Container;
	private GameObject tmp;
	private RectTransform mrect;
	private float dtsize;
	private IEnumerator Spawner()
	{
		int count = 8;
		if (count < VGLib.vgLib.MoreApp.Count)
		{
			count = VGLib.vgLib.MoreApp.Count;
		}
		// Each pair shares a 295-unit slot and count is at least 8. So 9 apps give (4 + 1) * 295 =
		// 1475, and 3 apps give 4 * 295 = 1180.
		dtsize = (count/2 + count%2)*295;
		// mrect is later overwritten by each InsItem call, so the container has to be sized here,
		// before the loop.
		mrect = Container.GetComponent<RectTransform>();
		if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft || Input.deviceOrientation == DeviceOrientation.LandscapeRight)
		{
			// fix kich thuoc danh sach more
			mrect.sizeDelta = new Vector2(dtsize-140, mrect.sizeDelta.y);
			mrect.anchoredPosition = new Vector2(dtsize/2, mrect.anchoredPosition.y);
			
			
			int d = 0;
			
			for (int i = 0; i < VGLib.vgLib.MoreApp.Count; i++)
			{
				// Even indexes use the first prefab, odd ones the second, mirrored with hs = -1. d
				// grows after each odd index, so indexes 0 and 1 share slot 0, and 2 and 3 share
				// slot 1.
				if (i%2 == 0)
				{
					InsItemHorizontal(i,d,ItemPrefab[0],true,1);
				}
				else 
				{
					InsItemHorizontal(i,d,ItemPrefab[1],true,-1);
					d++;
				}
				yield return new WaitForEndOfFrame();
			}
		}
		else 
		{
			// fix kich thuoc danh sach more
			mrect.sizeDelta = new Vector2(mrect.sizeDelta.x, dtsize+10);
			mrect.anchoredPosition = new Vector2(mrect.anchoredPosition.x, -dtsize/2-140);
			
			int d = 0;
			
			for (int i = 0; i < VGLib.vgLib.MoreApp.Count; i++)
			{				
				if (i%2 == 0)
				{
					InsItemVerticle(i,d,ItemPrefab[0],true,1);
				}
				else 
				{
					InsItemVerticle(i,d,ItemPrefab[1],true,-1);
					d++;
				}
				yield return new WaitForEndOfFrame();
			}
		}
	}
	
	private void InsItemHorizontal(int index, int d, GameObject prefab, bool b, int hs)
	{
		tmp = Instantiate(prefab);
		mrect = tmp.GetComponent<RectTransform>();
		mrect.SetParent(Container.transform, false);
		// The slot offset runs along x here and along -y in InsItemVerticle, while hs flips the
		// prefab's own offset on the other axis.
		mrect.anchoredPosition = new Vector2(d*295, hs*mrect.anchoredPosition.y);

		if ( hs < 0 ) 
		{
			mrect.offsetMax = new Vector2(mrect.offsetMax.x, -20); // cho -20 là đủ khoảng cách so với pref
			mrect.offsetMin = new Vector2(mrect.offsetMin.x, 10);
		}

		if( b )
		{
			tmp.GetComponent<Item>().SetItem(VGLib.vgLib.MoreApp[index]);
		}
		MoreAppItem.Add(tmp);
	}
	
	private void InsItemVerticle(int index, int d, GameObject prefab, bool b, int hs)
	{
		tmp = Instantiate(prefab);
		mrect = tmp.GetComponent<RectTransform>();
		mrect.SetParent(Container.transform, false);
		mrect.anchoredPosition = new Vector2(hs*mrect.anchoredPosition.x, -d*295);

		if ( hs < 0 ) 
		{
			mrect.offsetMax = new Vector2(-20, mrect.offsetMax.y); // cho -20 là đủ khoảng cách so với pref
			mrect.offsetMin = new Vector2(10, mrect.offsetMin.y);
		}
		
		if( b )
		{
			tmp.GetComponent<Item>().SetItem(VGLib.vgLib.MoreApp[index]);
		}
		MoreAppItem.Add(tmp);
	}
	
	public void HideMoreApp()
	{
		for (int i = 0; i < MoreAppItem.Count; i++)
		{
			MoreAppItem[i].GetComponent<Item>().DestroyItem();
		}
		gameObject.SetActive(false);
	}
	
	public void ShowMoreApp()
	{
		MoreAppItem = new List<GameObject>();
		StartCoroutine(Spawner());
	}
}
