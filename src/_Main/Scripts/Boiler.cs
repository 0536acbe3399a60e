/*
 * A hurdle that, when activated, shows itself and starts the burst cycle of every Bubble beneath
 * it, including bubbles that start inactive.
 */
using System.Collections.Generic;

using UnityEngine;

public class Boiler : Hurdle {
    private List<Bubble> bubbles = new List<Bubble>();

	void Awake() {
		GetComponentsInChildren<Bubble>(true, bubbles);
	}

	public override void ActivateHurdle() {
		gameObject.SetActive(true);
		foreach(Bubble bubble in bubbles) {
			bubble.Burst();
		}
	}

	public override void ResetForReuse() {
		gameObject.SetActive(false);
	}
}
