/*
 * Drives the player character. It applies the speed and jump state from InputController to the
 * active character's animator, blends a bone toward preset positions on touch press and release,
 * moves upward while jumping, and handles collisions with the floor, deadly hurdles, coins and
 * power-ups. SetupCurrentCharacter swaps in the selected character's states, bone, animators and
 * armour. Each Impact enum value maps by position to an entry in that character's states list. A
 * deadly hit uses up armour if it is on; otherwise it ends the game through GameManager, shows the
 * state object and plays the sound named after the hurdle's impact type. Retry and Revive events
 * restore position, bone and the default state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public bool standing;
	[SerializeField] float timeLimit;
    [SerializeField] float rayLength;
    /// <summary>
    /// Indexed by the last touch event: 0 on press, 1 on release.
    /// </summary>
    [SerializeField] AnimationCurve[] curves = new AnimationCurve[2];
    [SerializeField] Transform bone;
    [SerializeField] Vector2 rotationLimits;
    /// <summary>
    /// Target bone local position per touch index, used as the end point of RotateNew's blend.
    /// </summary>
    [SerializeField] Vector3[] ikPositionLimits;
    /// <summary>
    /// Maps each Impact value to its state object; rebuilt on every character switch.
    /// </summary>
    Dictionary<Impact, GameObject> states = new Dictionary<Impact, GameObject>();
    [SerializeField] List<GameObject> playerStates;
    [SerializeField] List<Character> characters;
    public LayerMask layers;
    public Armour armour;
    public int index = 0;

    public Animator animator;
    [SerializeField] Animator expressions;

    private float speed = 0;
    float lowerLimit;
	float elapsedTime;
    
    Vector3 initialPosition;
    
    Quaternion rotationLimit = Quaternion.identity;
    Quaternion targetRotation = Quaternion.identity;
    Vector3 ikTargetPosition;
    Vector3 ikTargetPositionLower;
    Vector3 boneInitialPosition;

    Impact[] impactTypes;

    RaycastHit2D hit;
    public float animatorSpeed;
    public bool jumping;

    private void Awake()
    {
        standing = true;
        // Must be filled before SetupCurrentCharacter, whose mapping loop walks this array.
        impactTypes = Enum.GetValues( typeof(Impact)).Cast<Impact>().ToArray();

        SetupCurrentCharacter(Shop.Instance.LastSelected);
    }
    void Start()
    {
        // Taken in Start, after Awake has set up the selected character, so Reset restores this
        // character's bone.
        boneInitialPosition = bone.localPosition;
        
        initialPosition = transform.position;

        for(int k = 0; k < impactTypes.Length; k++)
        {
            Impact impact = impactTypes[k];
            states[impact] = playerStates[k];
        }
    }

    public void SetupCurrentCharacter(int index)
    {
        foreach (Character character in characters)
        {
            character.gameObject.SetActive(false);
        }

        // index must be a valid character slot, and that character's states list needs at least
        // one entry per Impact value, with the k-th entry going to the k-th declared value.
        Character selected = characters[index];
        selected.gameObject.SetActive(true);

        playerStates = selected.states;
        bone = selected.bone;
        animator = selected.animator;
        armour = selected.armour;
        expressions = selected.expressions;

        for (int k = 0; k < impactTypes.Length; k++)
        {
            Impact impact = impactTypes[k];
            states[impact] = playerStates[k];
        }
    }
    public void ChangeExpressions(bool sad)
    {
        if (expressions == null)
            return;
        expressions.SetBool("Sad", sad);
    }
    private void LateUpdate()
	{
        animatorSpeed = animator.speed;
        if (!GameManager.Instance.Locked )
        {
            RotateNew(curves[index]);
        }
		
	}
    private void FixedUpdate()
    {
        if (!GameManager.Instance.Locked && jumping)
        {
            Jump();
        }
    }

    void Jump()
    {
        // 5 × 2 × deltaTime moves up 10 units per second. While jumping this runs from both
        // FixedUpdate and RotateNew, so the two movements add up.
        transform.Translate(Vector3.up * 5 * (Time.deltaTime * 2));
    }
    void Rotate(AnimationCurve curve)
    {
        if (elapsedTime <= timeLimit)
        {
            // Time runs at double speed, so the curve finishes in timeLimit / 2 seconds (0.5 s for
            // a timeLimit of 1). After that the value stays at the curve's end.
            elapsedTime += (Time.deltaTime * 2);
        }
        float val = curve.Evaluate(Mathf.Clamp01(elapsedTime / timeLimit));
        bone.localRotation = Quaternion.SlerpUnclamped(rotationLimit, targetRotation, val);
        lowerLimit = Mathf.LerpUnclamped(0, 75, val);
    }
    void RotateNew(AnimationCurve curve)
    {
        if (elapsedTime <= timeLimit)
        {
            elapsedTime += (Time.deltaTime * 2);
        }
        float val = curve.Evaluate(Mathf.Clamp01(elapsedTime / timeLimit));
        bone.localPosition = Vector3.LerpUnclamped(ikTargetPositionLower, ikTargetPosition, val);
        // Records how far along the blend is, from 0 to 75; OnTouchEvent uses it as the start
        // angle for a release.
        lowerLimit = Mathf.LerpUnclamped(0, 75, val);

        if(jumping)
        {
            Jump();
        }
    }
    void SetupValues(float rotationAmount, float limit)
    {
        elapsedTime = 0;
        rotationLimit = Quaternion.Euler(Vector3.forward * limit);
        targetRotation = Quaternion.Euler(Vector3.forward * rotationAmount);
    }
    void SetupValues(Vector3 ikTarget, Vector3 ikLower)
    {
        elapsedTime = 0;
        ikTargetPosition = ikTarget;
        ikTargetPositionLower = ikLower;
    }
    void OnInputReceived(float speed, bool jump)
    {
        // Example: speed 10 gives an animator speed of 10 / 5 + 1 = 3; a jump plays at a fixed
        // 0.75.
        animator.speed = jump? 0.75f: speed / 5 + 1;
        jumping = jump;
        animator.SetBool("Jump", false);
        
        animator.SetFloat("Speed", speed);
        if (!GameManager.Instance.Locked || GameManager.Instance.Reviving)
        {
            if (speed > 0)
            {
                // Counts while unlocked or reviving. Speed 10 adds (10 + 5) / 7.5 = 2 units per
                // second.
                Stats.Instance.DistanceTraveled += Time.deltaTime * ((speed + 5) / 7.5f);
            }
        }
    }
    void OnTouchEvent(int val)
    {
        index = val;
        // A press rotates from rotationLimits.x to y; a release rotates back to x, starting from
        // wherever the previous blend had reached.
        float rotationAmount = index == 0? rotationLimits.y : rotationLimits.x;
        float limit = index == 0 ? rotationLimits.x : lowerLimit;

        Vector3 ikTarget = ikPositionLimits[index];
        // Starting from the bone's current position keeps the new blend from snapping.
        Vector3 ikLower = bone.localPosition;
        SetupValues(rotationAmount, limit);
        SetupValues(ikTarget, ikLower);
    }
	public void Reset()
	{
        animator.speed = 1;
        // initialPosition is taken in Start, so a Reset before Start would move the player to the
        // origin.
        transform.position = initialPosition;
        bone.localPosition = boneInitialPosition;
        transform.rotation = Quaternion.identity;

        ResetToDefaultState();
	}
    
    void ResetToDefaultState()
    {
        for(int k  = 0; k< impactTypes.Length; k++)
        {
            Impact impact = impactTypes[k];
            if (states.ContainsKey(impact))
            {
                states[impact].SetActive(false);
            }
        }
        // Requires an Impact.None entry; every other state is hidden first so only the default
        // shows.
        states[Impact.None].SetActive(true);
    }
    IEnumerator PlayRandomGibberish(float wait)
    {
        yield return new WaitForSeconds(wait);
    }
    private void OnEnable()
    {
        // Needs GameManager and InputController in the scene when this object is enabled.
        GameManager.Instance.OnRetry += Reset;
        GameManager.Instance.OnRevive += Reset;
        InputController.Instance.TouchUpdate += OnTouchEvent;
        InputController.Instance.InputUpdate += OnInputReceived;

    }
    private void OnDisable()
    {
        if (GameManager.Instance)
        {
            GameManager.Instance.OnRetry -= Reset;
            GameManager.Instance.OnRevive -= Reset;
        }
        if (InputController.Instance)
        {
            InputController.Instance.TouchUpdate -= OnTouchEvent;
            InputController.Instance.InputUpdate -= OnInputReceived;
        }
    }
    private void OnCollisionEnter2D(Collision2D target)
	{
        // Collisions are ignored while gameplay is locked, except during a revival.
        if (GameManager.Instance.Locked && !GameManager.Instance.Reviving)
            return;
        if(target.gameObject.CompareTag("Floor"))
		{
            if(jumping)
            {
                jumping = false;
                // Clearing InputController.Jumping also ramps the run speed back down.
                InputController.Instance.Jumping = false;
            }
			standing = true;
        }
	}

    private void OnCollisionExit2D(Collision2D target)
    {
        if (target.gameObject.CompareTag("Floor"))
        {
            standing = false;
        }
    }

	private void OnTriggerEnter2D(Collider2D target)
	{
        if (GameManager.Instance.Locked && !GameManager.Instance.Reviving)
            return;
        if (target.gameObject.CompareTag("Deadly"))
		{
            if (GameManager.Instance.godMod)
                return;
            if (armour.IsEnabled)
            {
                // Armour absorbs one hit and is used up.
                armour.IsEnabled = false;
                return;
            }

            Hurdle hurdle = target.GetComponentInParent<Hurdle>();
            GameManager.Instance.GameOver();
            states[Impact.None].SetActive(false);
            states[hurdle.impactType].SetActive(true);
            string hurdleName = hurdle.impactType.ToString();
            // SFX_TYPE must have a member named exactly like each impact type; Enum.Parse throws
            // otherwise.
            SoundsManager.Instance.PlayOneShot((SFX_TYPE) Enum.Parse(typeof(SFX_TYPE), hurdleName), 1f);
        }
        else if (target.gameObject.CompareTag("Coin") || target.gameObject.CompareTag("Power"))
        {
            SoundsManager.Instance.PlayOneShot(SFX_TYPE.Coin, 1f);
            // The collectible is reset before the power check, so it leaves play in both cases.
            target.GetComponent<Collectible>().ResetForReuse();
            if (target.gameObject.CompareTag("Power"))
            {
                // A power-up turns armour on and gives no coin; one picked up with armour already
                // on counts as a coin.
                if (!armour.IsEnabled)
                {
                    armour.IsEnabled = true;
                    return;
                }
            }
            Stats.Instance.Coins++;
        }
	}
    
}
