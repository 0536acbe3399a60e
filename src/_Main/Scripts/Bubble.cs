/*
 * Runs a repeating burst loop on a child Animator. Burst waits startDelay seconds and then sets
 * the Animator's Burst flag. OnBurstCompleted clears the flag and starts the next wait.
 */
using System.Collections;
using UnityEngine;

[SelectionBase]
public class Bubble : MonoBehaviour {
    [SerializeField] private float startDelay;
    private float initialDelay;
    private Animator animator;

    void Awake() {
        initialDelay = startDelay;
        animator = GetComponentInChildren<Animator>();
    }

    public void Burst() {
        StartCoroutine(WaitAndBurst());
    }

    private IEnumerator WaitAndBurst() {
        yield return new WaitForSeconds(startDelay);
        GetComponentInChildren<Animator>().SetBool("Burst", true);
    }

    public void OnBurstCompleted() {
        GetComponentInChildren<Animator>().SetBool("Burst", false);
        StartCoroutine(WaitAndBurst());
    }
}
