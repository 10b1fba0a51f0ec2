/*
 * Keeps a single music object alive across scene loads, destroying later copies, and plays or
 * pauses its AudioSource on request.
 */
using UnityEngine;

public class Music : MonoBehaviour
{
	public static Music music;

	private void Awake()
	{
		if (music == null)
		{
			DontDestroyOnLoad(gameObject);
			music = this;
		}
		else if (music != this)
		{
			Destroy(gameObject);
		}
	}

	public void MusicON()
	{
		GetComponent<AudioSource>().Play();
	}

	public void MusicOFF()
	{
		GetComponent<AudioSource>().Pause();
	}
}
