/*
 * Moves a UI element to one of its preset anchored positions, chosen by index. Nothing happens
 * without a RectTransform.
 */
using UnityEngine;

public class AdEffected : MonoBehaviour {
	[SerializeField] private Vector3[] effectedPositions;
	private RectTransform rect;

	void Awake() {
		rect = GetComponent<RectTransform>();
	}

	public void UpdatePositions(int index) {
		if(rect) {
			rect.anchoredPosition3D = effectedPositions[index];
		}
	}
}
