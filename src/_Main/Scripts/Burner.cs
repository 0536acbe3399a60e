/*
 * A hurdle that cycles without end. A glow fades in over delayBetweenBurn seconds. Then, for one
 * second, the child collider is on while the flames grow from flat to full height along the
 * inherited curve. The cycle then restarts.
 */
using UnityEngine;
using System.Collections;

public class Burner : Hurdle {
    [SerializeField] private float delayBetweenBurn;
    [SerializeField] private Transform flames;
    [SerializeField] private SpriteRenderer glow;
    private Collider2D collider;

    void Awake() {
        collider = GetComponentInChildren<Collider2D>();
    }

    void Start() {
        StartCoroutine(WaitAndBurn());
    }

    private IEnumerator WaitAndBurn() {
        float limit = 1;
        float elapsed = 0;
        while(elapsed <= delayBetweenBurn) {
            elapsed += Time.deltaTime;
            // With delayBetweenBurn 2, after 1 second the glow is half way from clear to white.
            glow.color = Color.Lerp(Color.clear, Color.white, Mathf.Clamp01(elapsed/delayBetweenBurn));
            yield return null;
        }
        elapsed = 0;
        collider.enabled = true;
        glow.color = Color.clear;
        while(elapsed <= limit) {
            elapsed += Time.deltaTime;
            float ratio = Mathf.Clamp01(elapsed/limit);
            flames.localScale = Vector3.Lerp(new Vector3(1,0,1), Vector3.one, curveToFollow.Evaluate(ratio));
            yield return null;
        }
        collider.enabled = false;
        StartCoroutine(WaitAndBurn());
    }

    public override void ActivateHurdle() {
        gameObject.SetActive(true);
        // Stopping first keeps a single cycle running when Start has already begun one.
        StopAllCoroutines();
        StartCoroutine(WaitAndBurn());
    }

    public override void ResetForReuse() {
        StopAllCoroutines();
        gameObject.SetActive(false);
    }
}
