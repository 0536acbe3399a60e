/*
 * Swings its pivot between limits.x and limits.y degrees about Z, driven by the curve at global
 * time. With no pivot assigned it does nothing.
 */
using UnityEngine;

public class SwingingBlade : Hurdle {
	[SerializeField] private Transform pivot;
	[SerializeField] private Vector2 limits;

	void Update() {
		if(gameObject.activeSelf && (pivot != null))
			Swing();
	}

	private void Swing() {
		float ratio = curveToFollow.Evaluate(Time.time);
		pivot.rotation = Quaternion.Slerp(Quaternion.Euler(Vector3.forward * limits.x), Quaternion.Euler(Vector3.forward * limits.y), ratio);
	}

	public override void ActivateHurdle() {
		gameObject.SetActive(true);
	}

	public override void ResetForReuse() {
		gameObject.SetActive(false);
	}
}
