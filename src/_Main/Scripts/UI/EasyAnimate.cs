/*
 * The scale is recorded once, at the first Animate, so calling again mid-pop restarts the curve
 * but still grows to the full size. The curve is read at times 0 to 1 across duration.
 * AnimateChilds pops every EasyAnimate below this one but not itself.
 */
using System.Collections;
using UnityEngine;

// Pops in: scales from zero to its size along the curve, in unscaled time.
public class EasyAnimate : MonoBehaviour {
	[SerializeField] private AnimationCurve curve;
	[SerializeField] private float duration;
	private Vector3? size;

	public void Animate() {
		size = size ?? transform.localScale;
		StopAllCoroutines();
		StartCoroutine(PopIn());
	}

	public void AnimateChilds() {
		foreach (EasyAnimate child in GetComponentsInChildren<EasyAnimate>()) {
			if(child != this) child.Animate();
		}
	}

	private IEnumerator PopIn() {
		for(float elapsed = 0; elapsed < duration; elapsed += Time.unscaledDeltaTime) {
			transform.localScale = size.Value * curve.Evaluate(elapsed / duration);
			yield return null;
		}
		transform.localScale = size.Value;
	}
}
