/*
 * Flash stops any fade under way before it starts, so a flash cut off before full white never
 * calls its callback. The callback runs once, at full white between the two fades, which are timed
 * in unscaled seconds. Instance finds the scene's Fader on first use and again after the cached
 * one is destroyed.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// A full-screen image that fades to opaque, calls back, and fades away again.
public class Fader : MonoBehaviour {
	private static Fader instance;
	[SerializeField] private Image image;

	public static Fader Instance {
		get {
			if(!instance) {
				instance = FindObjectOfType<Fader>();
			}
			return instance;
		}
	}

	public void Flash(float fadeIn, float fadeOut, Action onFlashed) {
		StopAllCoroutines();
		StartCoroutine(FlashOverTime(fadeIn, fadeOut, onFlashed));
	}

	private IEnumerator FlashOverTime(float fadeIn, float fadeOut, Action onFlashed) {
		for(float elapsed = 0; elapsed < fadeIn; elapsed += Time.unscaledDeltaTime) {
			image.color = Color.Lerp(Color.clear, Color.white, elapsed / fadeIn);
			yield return null;
		}
		image.color = Color.white;
		onFlashed();
		for(float elapsed = 0; elapsed < fadeOut; elapsed += Time.unscaledDeltaTime) {
			image.color = Color.Lerp(Color.white, Color.clear, elapsed / fadeOut);
			yield return null;
		}
		image.color = Color.clear;
	}
}
