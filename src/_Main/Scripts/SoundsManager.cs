/*
 * Plays sound effects and holds the persistent mute setting. Awake maps each non-null sfx clip to
 * its array index. PlayOneShot looks up a clip by the SFX_TYPE value cast to int, except for Cut,
 * which plays a random clip from randomClips.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoundsManager : MonoBehaviour {
	private static SoundsManager instance;
	[SerializeField] private AudioSource[] audioSources;
	[SerializeField] private AudioClip[] sfxClips;
	[SerializeField] private AudioClip[] randomClips;
	public SFX_TYPE testType;
	private Dictionary<int, AudioClip> clips = new Dictionary<int, AudioClip>();

	public bool Mute {
		get { return PlayerPrefs.GetInt("Mute") == 1; }
		set {
			PlayerPrefs.SetInt("Mute", Convert.ToInt32(value));
			// Re-reads the stored value, then mutes or unmutes every source and updates the icons
			// through GameManager.
			MuteThemAll(Mute);
		}
	}

	public float BackgroundVolume {
		// Only the first audio source is affected.
		set {audioSources[0].volume = value;}
	}

	public static SoundsManager Instance {
		get {
			if(!instance) {
				instance = FindObjectOfType<SoundsManager>();
			}
			return instance;
		}
	}

	void Awake() {
		instance = this;
		Initialize();
		MuteThemAll(Mute);
	}

	void Update() {
		if(Input.GetKeyUp(KeyCode.N)) {
			PlayOneShot(testType);
		}
	}

	private void Initialize() {
		for (int i = 0; i < sfxClips.Length; i++) {
			if(sfxClips[i] != null) {
				clips[i] = sfxClips[i];
			}
		}
	}

	private void MuteThemAll(bool state) {
		foreach (AudioSource source in audioSources) {
			source.mute = state;
		}
		GameManager.Instance.UpdateSoundIcons(state);
	}

	public void PlayOneShot(SFX_TYPE clipType, float volume = 1) {
		if(Mute) return;
		if(clipType == SFX_TYPE.Cut) {
			PlayRandomScream();
			return;
		}
		// An SFX_TYPE whose index has no clip throws, because the dictionary indexer needs the
		// key.
		AudioSource.PlayClipAtPoint(clips[(int)clipType], Camera.main.transform.position, volume);
	}

	private void PlayRandomScream() {
		print("Playing Random");
		AudioClip clip = randomClips[UnityEngine.Random.Range(0, randomClips.Length)];
		AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position);
	}
}
