/*
 * Plays a background track per level set, picked by GameController.GetLevelsSetIntIndex and faded
 * in and out. When nothing is playing, the clip starts from silence and fades in. When another
 * clip is playing, it fades out, swaps the clip and fades in. While one crossfade is running,
 * isFading drops any further crossfade request.
 */
using UnityEngine;
using System.Collections;

public class MusicController : MonoBehaviour {
	public float fadeTimeInSeconds;
	public AudioClip[] backgroundMusics;
	private AudioSource audioSource;
	private bool isFading=false;

	public void Start () {
		audioSource = gameObject.GetComponent<AudioSource> ();
	}

	public void PlayGameplayMusic (int level) {
		if (!Global.instance.MusicOn) {
			Debug.Log ("Music muted");
			return;
		}
		if (audioSource.isPlaying && audioSource.clip == backgroundMusics[GameController.GetLevelsSetIntIndex()]) {
			Debug.Log ("Still in Same level set no change to music");
			return;
		}
		if (!audioSource.isPlaying) {
			ChangeMusic(GameController.GetLevelsSetIntIndex());
			audioSource.volume = 0.0f;
			StartCoroutine (FadeIn ());
		} else {
			StartCoroutine (FadeMusicInOut (GameController.GetLevelsSetIntIndex()));
		}
	}
	private IEnumerator FadeMusicInOut (int musicIndex) {
		if (!isFading) {
			isFading = true;
			yield return FadeOut ();
			ChangeMusic (musicIndex);
			yield return FadeIn ();
			isFading = false;
		}
	}
	private void ChangeMusic (int musicIndex) {
		audioSource.clip = backgroundMusics[musicIndex];
	}

	private IEnumerator FadeIn() {
		audioSource.Play();
		while (audioSource.volume < 1.0f) {
			// Volume rises by deltaTime over fadeTimeInSeconds each frame, so with a fade time of
			// 2 a full fade takes about 2 seconds.
			audioSource.volume += Time.deltaTime / fadeTimeInSeconds;
			yield return null;
		}
	}
		
	private IEnumerator FadeOut() {
		while (audioSource.volume > 0.0f) {
			audioSource.volume -= Time.deltaTime / fadeTimeInSeconds;
			yield return null;
		}
		audioSource.Stop();
	}

	public void TurnOffMusic () {
		StartCoroutine (FadeOut ());
	}
	

  }
