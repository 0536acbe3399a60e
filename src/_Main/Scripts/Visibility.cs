/*
 * visible holds from the renderer's OnBecameVisible message until OnBecameInvisible.
 */
using UnityEngine;

public class Visibility : MonoBehaviour {
	public bool visible;

	void OnBecameVisible() {
		visible = true;
	}

	void OnBecameInvisible() {
		visible = false;
	}
}
