/*
 * Runs the same timed cycle as the dropping blade, but the hammer swings between two Z angles.
 * Time builds up while every glow stick brightens. Then a one-second coroutine clears the glow,
 * rotates the hammer from limits.x to limits.y degrees along the curve and restarts the wait. A
 * floor hit while visible plays the explode sound.
 */
using System.Collections;
using UnityEngine;

public class HammerOfThor : Hurdle {
	[SerializeField] private float delay;
	[SerializeField] private float rotationPerFrame;
	[SerializeField] private Vector2 limits;
	[SerializeField] private Transform hammer;
	[SerializeField] private SpriteRenderer[] glowSticks;
	private bool dropping;
	private float passed;
	private Quaternion min;
	private Quaternion max;

	void Start() {
		passed = startFrom;
		min = Quaternion.Euler(Vector3.forward * limits.x);
		max = Quaternion.Euler(Vector3.forward * limits.y);
		// Overrides the wrap mode that Hurdle.Awake set from the inspector, so curve values past
		// its end loop.
		curveToFollow.postWrapMode = WrapMode.Loop;
	}

	void Update() {
		if(gameObject.activeSelf && !dropping) {
			passed += Time.deltaTime;
			foreach (SpriteRenderer glowStick in glowSticks) {
				glowStick.color = Color.Lerp(Color.clear, Color.white, Mathf.Clamp01(passed/delay));
			}
			if(passed >= delay) StartCoroutine(DropOverTime());
		}
	}

	IEnumerator DropOverTime() {
			dropping = true;
			foreach (SpriteRenderer glowStick in glowSticks) {
				glowStick.color = Color.clear;
			}
			float limit = 1;
			float elapsed = 0;
			while(elapsed <= limit) {
				elapsed += Time.deltaTime;
				float percentage = Mathf.Clamp01(elapsed/limit);
				// With limits (0, 90) and a curve value of 0.5, the hammer sits at 45 degrees.
				hammer.rotation = Quaternion.Lerp(min, max, curveToFollow.Evaluate(percentage));
				yield return null;
			}
			passed = 0;
			dropping = false;
	}

	public override void ActivateHurdle() {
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
			SoundsManager.Instance.PlayOneShot(SFX_TYPE.Explode, 1);
		}
	}
}
