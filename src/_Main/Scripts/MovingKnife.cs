/*
 * A hurdle that slides its knife between limits[0] and limits[1]. It takes the ratio from the
 * curve at global Time.time, so knives sharing a curve move in step.
 */
using UnityEngine;

public class MovingKnife : Hurdle {
	[SerializeField] private Vector3[] limits;
	[SerializeField] private Transform knife;
	
	void Update() {
		if(gameObject.activeSelf) {
			float ratio = curveToFollow.Evaluate(Time.time);
			knife.localPosition = Vector3.Lerp(limits[0], limits[1], ratio);
		}
	}

	public override void ActivateHurdle() {
		gameObject.SetActive(true);
	}

	public override void ResetForReuse() {
		gameObject.SetActive(false);
	}

}
