using UnityEngine;

/// <summary>
/// Plays the music of the game's mood and the button clicks through its AudioSource.
/// </summary>
public class SoundController : MonoBehaviour
{
	public enum SoundMood
	{
		gameplayTheme,
		gameplayBadTheme
	}

	private AudioSource music;

	public static SoundController Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
		music = GetComponent<AudioSource>();
	}

	public void SetMood(SoundMood mood)
	{
		music.clip = (AudioClip)Resources.Load("Sounds/" + mood, typeof(AudioClip));
		music.Play();
	}

	public void Stop()
	{
		music.Stop();
	}

	public static void PlayButtonClick()
	{
		Instance.music.PlayOneShot((AudioClip)Resources.Load("Sounds/buttonClick", typeof(AudioClip)));
	}
}
