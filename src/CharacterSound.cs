using UnityEngine;

/// <summary>
/// A character's voice and themes, played through the character's AudioSource.
/// </summary>
public class CharacterSound : MonoBehaviour
{
	public void PlayPhrase(string key, int index)
	{
		Play("Sounds/Phrases/" + key + "_" + index);
	}

	public void PlayBodyHiddenTheme()
	{
		Play("Sounds/bodyHiddenTheme");
	}

	private void Play(string path)
	{
		GetComponent<AudioSource>().PlayOneShot((AudioClip)Resources.Load(path, typeof(AudioClip)));
	}
}
