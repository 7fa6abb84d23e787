/*
 * Mutes or restores effects and music by setting AudioSource volumes from two static switches,
 * which are kept in PlayerPrefs. Init gathers the sources from named scene objects and must run
 * before SaveMusic or SaveSound.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public List<AudioSource> SoundAudio;

	public List<AudioSource> MusicAudio;

	public List<float> MusicVolume;

	public static bool musicOn = true;

	public static bool soundOn = true;

	public void Init()
	{
		SoundAudio = new List<AudioSource>();
		SoundAudio.Add(GameObject.Find("soundLoadingOdlazi").audio);

		MusicAudio = new List<AudioSource>();
		MusicAudio.Add(GameObject.Find("musicMapa").audio);
		MusicAudio.Add(GameObject.Find("musicBegin").audio);
		MusicAudio.Add(GameObject.Find("soundHover").audio);
		MusicAudio.Add(GameObject.Find("soundHover2").audio);
		
		MusicVolume = new List<float>();
		for (int i = 0; i < MusicAudio.Count; i++)
		{
			// The original music volumes are recorded before any muting, so SaveMusic can restore
			// them when music is turned back on.
			MusicVolume.Add(MusicAudio[i].volume);
		}
		// Only "soundOn" is tested, so "musicOn" is read whenever that key exists.
		if (PlayerPrefs.HasKey("soundOn"))
		{
			soundOn = PlayerPrefs.GetInt("soundOn") == 1;
			musicOn = PlayerPrefs.GetInt("musicOn") == 1;
		}
		else
		{
			soundOn = (musicOn = true);
			PlayerPrefs.SetInt("soundOn", 1);
			PlayerPrefs.SetInt("musicOn", 1);
			PlayerPrefs.Save();
		}
		SaveMusic();
		SaveSound();
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		PlayerPrefs.Save();
		if (pauseStatus)
		{
			PlayerPrefs.SetInt("soundOn", (!soundOn) ? 0 : 1);
			PlayerPrefs.SetInt("musicOn", (!musicOn) ? 0 : 1);
			PlayerPrefs.Save();
		}
	}

	public void SaveMusic()
	{
		for (int i = 0; i < MusicAudio.Count; i++)
		{
			if ((bool)MusicAudio[i])
			{
				MusicAudio[i].volume = ((!musicOn) ? 0f : MusicVolume[i]);
			}
		}
		PlayerPrefs.SetInt("musicOn", (!musicOn) ? 0 : 1);
		PlayerPrefs.Save();
	}

	public void SaveSound()
	{
		for (int i = 0; i < SoundAudio.Count; i++)
		{
			if ((bool)SoundAudio[i])
			{
				// Effects come back at full volume 1, not at a recorded level.
				SoundAudio[i].volume = ((!soundOn) ? 0 : 1);
			}
		}
		PlayerPrefs.SetInt("soundOn", (!soundOn) ? 0 : 1);
		PlayerPrefs.Save();
	}

	private void OnApplicationQuit()
	{
		PlayerPrefs.SetInt("soundOn", (!soundOn) ? 0 : 1);
		PlayerPrefs.SetInt("musicOn", (!musicOn) ? 0 : 1);
		PlayerPrefs.Save();
	}
}
