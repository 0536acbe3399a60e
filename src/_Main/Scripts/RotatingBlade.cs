/*
 * Spins the blade rotationPerFrame degrees each frame. With shallMove set, it also slides the
 * blade between limits.x and limits.y units above the root, using the curve at global time.
 */
using UnityEngine;

public class RotatingBlade : Hurdle {
	[SerializeField] private bool shallMove;
	[SerializeField] private float rotationPerFrame;
	[SerializeField] private Transform blade;
	[SerializeField] private Vector2 limits;
	private float pointOnCurve;

	void Start() {
		pointOnCurve = startFrom;
	}

	void Update() {
		if(gameObject.activeSelf) {
			blade.rotation *= Quaternion.Euler(Vector3.forward * rotationPerFrame);
			if(shallMove) {
				blade.position = Vector3.Lerp(
				transform.position + Vector3.up * limits.x,
				transform.position + Vector3.up * limits.y,
				pointOnCurve
				);
			}
			// This value is used on the next frame, so the first placement uses startFrom.
			pointOnCurve = curveToFollow.Evaluate(Time.time);
		}
	}

	public override void ActivateHurdle() {
		startFrom = UnityEngine.Random.Range(0, 0.75f);
		gameObject.SetActive(true);
	}

	public override void ResetForReuse() {
		gameObject.SetActive(false);
	}
}
