/*
 * Turns mouse or touch presses into a run speed and a jump state and broadcasts them every frame.
 * LateUpdate publishes InputUpdate(speed, jumping) before it checks the lock, so listeners get
 * values even while gameplay is locked. When the game is unlocked and the player is not jumping, a
 * press ramps speed toward the upper limit, a release ramps it back toward the lower limit, and an
 * upward swipe starts a jump. Each speed ramp is a coroutine, and every start stops all others
 * first, so only one writes speed at a time. GameManager's game-over and Home events zero the
 * speed, and OnRevivalInitiated runs the revival speed sequence.
 */
using UnityEngine;
using System.Collections;
using System;

public class InputController : MonoBehaviour
{
    private static InputController instance;
    public static InputController Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType<InputController>();

            }
            return instance;
        }
    }

    /// <summary>
    /// Minimum drag distance handed to SwipeHelper when it classifies a swipe.
    /// </summary>
    [SerializeField] float swipeDeadZone;
    /// <summary>
    /// x is the target speed while released; y is the target while pressed and is also exposed as
    /// MaxSpeed.
    /// </summary>
    [SerializeField] Vector2 speedLimits;
    bool wasPressed;
    bool jumping;
    public float speed;

    public event Action<float, bool> InputUpdate;
    public event Action<int> TouchUpdate;

    Vector2 startPos;
    /// <summary>
    /// Progress from 0 to 1 of the most recent ChangeSpeedOverTimeNew ramp.
    /// </summary>
    public float ratio;
    public bool Jumping
    {
        get
        {
            return jumping;
        }

        set
        {
            jumping = value;
            // Landing (the player sets Jumping to false on floor contact) ramps speed back to the
            // released speed over the default 1.5 s, unless gameplay is locked.
            if(!jumping && !GameManager.Instance.Locked)
            {
                StopAllCoroutines();
                StartCoroutine(ChangeSpeedOverTimeNew( speedLimits.x));
            }
        }
    }

    public float MaxSpeed
    {
        get
        {
            return speedLimits.y;
        }
    }
	private void Awake()
	{
        speed = 0;
		
	}
	private void LateUpdate()
    {
        if (InputUpdate != null)
        {
            InputUpdate(speed, jumping);
        }
        // Everything below reads input only while the game is unlocked.
        if (GameManager.Instance.Locked)
            return;
        // Jump key triggers
        if(!Jumping)
        {
            if (Input.GetMouseButtonDown(0))
            {
                wasPressed = true;
                startPos = Input.mousePosition;

                if (TouchUpdate != null)
                {
                    TouchUpdate(0);
                }
                StopAllCoroutines();
                StartCoroutine(ChangeSpeedOverTimeNew( speedLimits.y, 0.5f));
                
            }

            // wasPressed makes a release count only when its press was seen under the same
            // unlocked, not-jumping conditions.
            if (Input.GetMouseButtonUp(0) && wasPressed == true)
            {
                wasPressed = false;
                Vector2 endPos = Input.mousePosition;

                Swipe direction = SwipeHelper.GetSwipeDirection(startPos, endPos, swipeDeadZone);

                if (direction == Swipe.Up)
                {
                    // Jumping is set before the ramp on the release path starts, so that ramp
                    // targets the fixed jump speed of 7 instead of speedLimits.x.
                    Jumping = true;
                    SoundsManager.Instance.PlayOneShot(SFX_TYPE.Jump, 0.5f);
                }
                if (TouchUpdate != null)
                {
                    TouchUpdate(1);
                }
                StopAllCoroutines();
                StartCoroutine(ChangeSpeedOverTimeNew( speedLimits.x, 0.5f));

            }
        }
    }

    /// <summary>
    /// Lerps from the current speed each frame rather than from a fixed start, so speed closes in
    /// on the target quickly instead of linearly. A positive modifier aims at speedLimits.y over
    /// 1.5 s, anything else at speedLimits.x over 5 s, and jumping forces the target to 7.
    /// </summary>
    IEnumerator ChangeSpeedOverTime(float modifier)
    {
        if (Jumping)
            modifier = 1f;

        float elapsed = 0f;
        float limit = modifier > 0 ? 1.5f : 5f;
        
        float targetSpeed = Jumping ? 7 : (modifier > 0 ? speedLimits.y : speedLimits.x);
        while(elapsed <= limit)
        {
            elapsed += Time.deltaTime;
            speed = Mathf.Lerp(speed, targetSpeed, Mathf.Clamp01( elapsed / limit));
            
            yield return null;
        }
    }
    IEnumerator ChangeSpeedOverTimeNew(float targetSpeed, float duration = 1.5f, bool shallRevive = false)
    {
        if (Jumping)
            targetSpeed = 7;

        // The start speed is captured once, so the ramp is linear. For example, going from 0 to 10
        // over 0.5 s gives a speed of 5 at 0.25 s.
        float currentSpeed = speed;

        float elapsed = 0;
        while(elapsed < duration)
        {
            elapsed += Time.deltaTime;
            speed = Mathf.Lerp(currentSpeed, targetSpeed, Mathf.Clamp01(elapsed / duration));
            ratio = Mathf.Clamp01(elapsed / duration);
            yield return null;
        }
        // Only the revival slowdown sets shallRevive; its flash calls GameManager.Reset, which
        // unlocks gameplay.
        if(shallRevive)
        {
            Fader.Instance.Flash(0.5f, 2f, GameManager.Instance.Reset);
        }
    }

    public void OnRevivalInitiated(float index)
    {
        StopAllCoroutines();
        // A positive index ramps to 17.5 in 0.5 s. A negative index ramps to 0 and then flashes
        // and resets. An index of 0 ramps to 0 with no flash.
        StartCoroutine(ChangeSpeedOverTimeNew((index > 0 ? 17.5f : 0), 0.5f, index < 0));
        if(InputUpdate != null)
        {
            InputUpdate(speed, jumping);
        }
    }
    void GameOver(bool revive)
    {
        StopAllCoroutines();
        // Clearing wasPressed keeps a release after death from being read as a swipe; listeners
        // are sent zero speed and no jump.
        speed = 0;
        wasPressed = false;
        if (InputUpdate != null)
        {
            InputUpdate(0, false);
        }
    }
    void Home()
    {
        GameOver(false);
    }
    private void OnEnable()
    {
        startPos = Input.mousePosition;
        GameManager.Instance.OnHome += Home;
        GameManager.Instance.OnGameOver += GameOver;
        
    }
    private void OnDisable()
    {
        // The check avoids re-finding or touching a GameManager that may already be destroyed
        // while the scene is torn down.
        if (GameManager.Instance)
        {
            GameManager.Instance.OnHome -= Home;
            GameManager.Instance.OnGameOver -= GameOver;
        }
    }
}
