using UnityEngine;

/// <summary>
/// Plays the music and the sounds. One instance is kept across scene loads; the copy that a
/// reloaded menu brings removes itself.
/// </summary>
public class SoundManager : MonoBehaviour {

	public static SoundManager Instance;

	public AudioSource musicSource;
	public AudioSource soundSource;
	public AudioClip[] musicClips;
	public AudioClip[] soundClips;

	void Awake()
	{
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void PlayMusic(int pClipID)
	{
		musicSource.clip = musicClips[pClipID];
		musicSource.loop = true;
		musicSource.Play();
	}

	/// <summary>
	/// Sound 0 is a button, 1 a lost match, 2 a won match.
	/// </summary>
	public void PlaySound(int pClipID)
	{
		soundSource.PlayOneShot(soundClips[pClipID]);
	}
}
