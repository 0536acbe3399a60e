/*
 * Runs the revive sequence. InitiateRevival makes the player's body static, slides this object to
 * near the left screen edge, then swings its pivot. When the player enters the trigger, the body
 * is made dynamic and pushed upward and this object slides back out. InputController is notified
 * with 1, and with -1 once the player stands, after which the body is frozen on X and rotation.
 * Movement uses unscaled time, so it still runs while the game is paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Revival : MonoBehaviour {
	[SerializeField] private Transform target;
	[SerializeField] private Transform holder;
	[SerializeField] private Transform pivot; 
	[SerializeField] private AnimationCurve curve; 
	private Vector3 initialPosition;
	private Vector2 finalPosition;

	void Awake() {
		// A viewport x of -0.2 lies a fifth of the screen width left of the view. Only the X is
		// kept, together with this object's own Y and Z.
		initialPosition = Camera.main.ViewportToWorldPoint(new Vector2(-0.2f,0));
		initialPosition = new Vector3(initialPosition.x, transform.position.y, transform.position.z);
	}

	public void InitiateRevival(Transform targ) {
		print("Revive: Initiating Revival is target null " + (targ == null));
		GetComponentInChildren<Collider2D>().enabled = true;
		print("Revive: Collider Found");
		target = targ;
		target.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
		print("Revive: Rigidbody Found");
		Vector3 shiftedPosition = Camera.main.ViewportToWorldPoint(new Vector2(0.0065f,0));
		print("Revive: Point on screen Found");
		StartCoroutine(SlideInOut(new Vector3(shiftedPosition.x, transform.position.y, transform.position.z), false));
	}
	
	public void StoptheRevivalAndDie() {
		StopAllCoroutines();
		if(target != null)
		target.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
	}
	
	IEnumerator SlideInOut(Vector3 targetPosition, bool goingBack) {
		float elapsed = 0;
		while(elapsed <= 2.0f) {
			elapsed += Time.unscaledDeltaTime;
			// Lerping from the current position with a growing factor eases the motion. At 1
			// second each frame covers half the remaining distance, and at 2 seconds it lands on
			// the target.
			transform.position = Vector3.Lerp(transform.position, targetPosition, Mathf.Clamp01(elapsed/2.0f));
			yield return null;
		}

		if(!goingBack) {
			elapsed = 0;
			while(elapsed <= 0.5f) {
				elapsed += Time.unscaledDeltaTime;
				pivot.rotation = Quaternion.Slerp(Quaternion.Euler(Vector3.forward * -85), Quaternion.Euler(Vector3.forward * 65), curve.Evaluate(Mathf.Clamp01(elapsed/0.5f)));
				yield return null;
			}
		}
	}

	IEnumerator WaitAndGoBack() {
		Rigidbody2D body = target.GetComponent<Rigidbody2D>();
		PlayerController player = target.GetComponent<PlayerController>();
		StartCoroutine(SlideInOut(initialPosition, true));
		GameManager.Instance.Reviving = true;
		InputController.Instance.OnRevivalInitiated(1);
		while(!player.standing) yield return null;
		InputController.Instance.OnRevivalInitiated(-1);
		body.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
	}

	private void AddForceToTarget() {
		Rigidbody2D body = target.GetComponent<Rigidbody2D>();
		body.bodyType = RigidbodyType2D.Dynamic;
		body.constraints = RigidbodyConstraints2D.None;
		body.AddForceAtPosition(Vector2.up * 1000, target.position, ForceMode2D.Force);
		StartCoroutine(WaitAndGoBack());
	}

	void OnTriggerEnter2D(Collider2D target) {
		if(target.CompareTag("Player")) {
			GetComponentInChildren<Collider2D>().enabled = false;
			print("Revival: Hitting carrot");
			AddForceToTarget();
		}
	}
}
