/*
 * Runs the lifecycle of a run. It owns the Locked flag that stops gameplay, passes score, coin and
 * audio state to the UI, and raises the OnGameOver, OnRevive, OnRetry and OnHome events that other
 * components subscribe to. GameOver stops the revival system, saves the best score and tells
 * listeners whether a revive may be offered. TryRevive then either ends the run or plays a
 * rewarded ad, or skips it when byPassAdCheck is set, and revives the player one realtime second
 * after the ad's callback. Purchase callbacks set the ad-removal and unlock-all flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using UnityEngine;
using UnityEngine.Events;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Cached lazily by Instance; a scene search fills it only while the reference is null or the
    /// object has been destroyed (Unity's overloaded bool check).
    /// </summary>
    private static GameManager instance;

    public bool godMod;
    public bool byPassAdCheck;
    [SerializeField] UIManager UI;
    [SerializeField] PlayerController player;
    [SerializeField] Revival revivalSystem;
    private bool locked;
    private bool reviving;
    private bool hasRevivedOnce;

    public bool overrideBool;

    public event Action OnRetry;
    public event Action OnRevive;
    public event Action<bool> OnGameOver;
    public event Action OnHome;
    private event Action OnAdCompleted;

    public static GameManager Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType<GameManager>();
            }
            return instance;
        }
    }

    public bool Override
    {
        get
        {
            return overrideBool;
        }

        set
        {
            overrideBool = value;
        }
    }
    public bool Locked
    {
        get
        {
            return locked;
        }

        // The setter also pushes the value into the player's animator "Locked" parameter, so
        // player and its animator must already be assigned whenever Locked is written, Awake
        // included.
        set
        {
            locked = value;
            player.animator.SetBool("Locked", value);
        }
    }
    public bool Reviving
    {
        get
        {
            return reviving;
        }

        set
        {
            reviving = value;
        }
    }

    public int GameOverCount { get; set; }
    public bool HasRevivedOnce { get { return hasRevivedOnce; } }
    private void Awake()
	{
        Locked = true;
        // Plain assignment, not +=, so the ad completion callback does only one thing: start the
        // delayed revive.
        OnAdCompleted = WaitBeforeRevive;

    }
    public void UpdateScore(string value)
    {
        UI.ScoreText = value;
    }
    public void UpdateCoins(string value)
    {
        UI.CoinsText = value;
    }
    public void UpdateSoundIcons(bool state)
    {
        UI.UpdateAudioIcons(state);
    }
    public void GameOver()
	{
        Locked = true;
        revivalSystem.StoptheRevivalAndDie();
        
        // Save Highest Score
        if(Stats.Instance.Score > Stats.Instance.Best)
        {
            Stats.Instance.Best = Stats.Instance.Score;
        }

        if (OnGameOver != null)
        {
            // True means a revive may be offered: no revive has been used since the last Retry and
            // a rewarded ad is ready. For example, after one revive hasRevivedOnce is true, so the
            // next death passes false.
            OnGameOver(!hasRevivedOnce && AdManager.Instance.RewardedAvailable);
            
        }
    }
    public void TryRevive(bool shallRevive)
    {
        // Declining raises OnGameOver(false) a second time so listeners can switch from the revive
        // offer to the final game-over state.
        if(!shallRevive)
        {
            print("Try Revive with: " + shallRevive);
            hasRevivedOnce = false;
            if (OnGameOver != null)
            {
                OnGameOver(false);
            }
            return;
        }

        // Set before the ad plays, so a second death in the same run is not offered another
        // revive.
        hasRevivedOnce = true;
        WatchAdAndRevive();
    }
    void WatchAdAndRevive()
    {
        if(byPassAdCheck)
        {
            // The bypass calls the completion callback directly, so the revive runs with no call
            // to the ad manager.
            OnAdCompleted();
            return;
        }

        AdManager.Instance.ShowRewardedVideoAd(OnAdCompleted);


    }
    public void WaitBeforeRevive()
    {
        StartCoroutine(Wait());
    }
    IEnumerator Wait()
    {
        // Realtime wait, so the one-second delay still passes if Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(1f);
        Revive();
    }
    public void Revive()
    {
        print("Reviving now");
        // Resets the player first so the revival system starts from the player's reset transform;
        // OnRevive listeners run after that.
        player.Reset();
        revivalSystem.InitiateRevival(player.transform);
        if (OnRevive != null)
        {
            OnRevive();
        }
    }
    public void Retry()
    {
        // Clears the one-revive-per-run limit for the next run.
        hasRevivedOnce = false;

        if (OnRetry != null)
        {
            OnRetry();
        }
    }
    public void Home()
    {
        Locked = true;
        revivalSystem.StoptheRevivalAndDie();
        // Goes through Retry, so OnRetry listeners run before OnHome.
        Retry();
        if (OnHome != null)
        {
            OnHome();
        }
    }
    public void Reset()
	{
        // Unlocks gameplay. InputController's post-revival flash calls this method, which also
        // clears the reviving field.
        Locked = false;
        player.Reset();
        reviving = false;
    }
    public void UpdateAdEffectedUI(bool adShown)
    {
        UI.UpdateAdEffectedUI(adShown);
    }

    public void SelectCharacter(int index)
    {
        player.SetupCurrentCharacter(index);
    }
    /// <summary>
    /// Unity IAP purchase callbacks: a completed purchase sets a persistent flag on the ad manager
    /// or on the stats object, and a failure is only logged.
    /// </summary>
    public void OnPurchaseComplete(Product product)
    {
        print("Purchasing: Purchased");
        AdManager.Instance.RemoveAds = true;
    }
    public void OnUnlockAllPurchased(Product product)
    {
        print("Purchasing: Purchased");
        Stats.Instance.UnlockAll = true;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        print("Purchasing: Purchase Failed because " + reason.ToString());
    }
}
