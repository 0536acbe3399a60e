/*
 * A hurdle whose blade drops on a timer. Update fills a glow while time builds up. Once delay is
 * reached, a one-second coroutine moves the blade from limits[0] to limits[1] along the curve,
 * then the timer restarts. Touching the floor while visible plays the blade sound.
 */
using System;
using System.Collections;
using UnityEngine;

public class DroppingBlade : Hurdle {
	[SerializeField] private float delay;
	[SerializeField] private Transform blade;
	[SerializeField] private SpriteRenderer glowStick;
	[SerializeField] private Vector3[] limits;
	private bool dropping;
	private float passed;

	void Start() {
		passed = startFrom;
	}

	void Update() {
		if(gameObject.activeSelf && !dropping) {
			passed += Time.deltaTime;
			glowStick.color = Color.Lerp(Color.clear, Color.white, Mathf.Clamp01(passed/delay));
			// DropOverTime sets dropping before its first yield, so only one drop starts per
			// cycle.
			if(passed >= delay) StartCoroutine(DropOverTime());
		}
	}

	IEnumerator DropOverTime() {
		dropping = true;
		glowStick.color = Color.clear;
		float limit = 1;
		float elapsed = 0;
		while(elapsed <= limit) {
			elapsed += Time.deltaTime;
			float percentage = Mathf.Clamp01(elapsed/limit);
			blade.localPosition = Vector3.Lerp(limits[0], limits[1], curveToFollow.Evaluate(percentage));
			yield return null;
		}
		passed = 0;
		dropping = false;
	}

	public override void ActivateHurdle() {
		// Random offset in [0, delay) that Start copies into the timer.
		startFrom = UnityEngine.Random.Range(0, delay);
		gameObject.SetActive(true);
	}

	public override void ResetForReuse() {
		dropping = false;
		passed = 0;
		StopAllCoroutines();
		gameObject.SetActive(false);
	}

	void OnTriggerEnter2D(Collider2D target) {
		if(Visible && target.CompareTag("Floor")) {
			print("Triggering");
			SoundsManager.Instance.PlayOneShot(SFX_TYPE.Blade, 1);
		}
	}
}
