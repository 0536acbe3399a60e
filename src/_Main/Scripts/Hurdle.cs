/*
 * Base for pooled obstacles: subclasses override ActivateHurdle to put the hurdle into play and
 * ResetForReuse to retire it. Awake attaches a Visibility component to the first child sprite, and
 * Visible reads that component's flag.
 */
using UnityEngine;

public class Hurdle : MonoBehaviour {
	[SerializeField] protected WrapMode wrapMode;
	[SerializeField] protected AnimationCurve curveToFollow;
	public Impact impactType;
	protected float startFrom;
	SpriteRenderer rend;
	Visibility visibility;

	protected bool Visible { get {return visibility.visible;}}

	void Awake() {
		rend = GetComponentInChildren<SpriteRenderer>();
		rend.gameObject.AddComponent<Visibility>();
		visibility = rend.GetComponent<Visibility>();
		curveToFollow.postWrapMode = wrapMode;
	}

	public virtual void ActivateHurdle() {}

	public virtual void ResetForReuse() {}
}
