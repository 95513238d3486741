using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class MenuMusic : MonoBehaviour
{
	public static MenuMusic instance;
	public AudioClip[] Clips;
	AudioSource source;

	void Awake()
	{
		instance = this;
		source = GetComponent<AudioSource>();
	}

	public void PlayClip(int index)
	{
		StopAllCoroutines();
		source.clip = Clips[index];
		source.Play();
	}

	/// <summary>
	/// Plays first, then the other clip once the first has ended.
	/// </summary>
	public void PlayClips(int first, int then)
	{
		PlayClip(first);
		StartCoroutine(PlayAfter(then));
	}

	IEnumerator PlayAfter(int index)
	{
		while (source.isPlaying)
			yield return null;
		PlayClip(index);
	}
}
