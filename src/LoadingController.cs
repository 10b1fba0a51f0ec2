/*
 * Waits four seconds after start, then loads HomeScene.
 */
using UnityEngine;
using System.Collections;

public class LoadingController : MonoBehaviour {

	void Start()
	{
		StartCoroutine(LoadLevelByFade());
	}
	
	private IEnumerator LoadLevelByFade()
	{		              
		yield return new WaitForSeconds(4);
		Application.LoadLevel("HomeScene");
	}
}
