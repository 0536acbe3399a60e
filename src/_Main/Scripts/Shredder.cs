/*
 * A hurdle with no behaviour beyond showing on activation and hiding on reset.
 */
using UnityEngine;

public class Shredder : Hurdle {
	
	public override void ActivateHurdle() {
		gameObject.SetActive(true);
	}

	public override void ResetForReuse() {
		gameObject.SetActive(false);
	}
}
