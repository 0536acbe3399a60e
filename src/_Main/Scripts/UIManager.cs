/*
 * Drives the menu, shop, gameplay, pause and game-over screens. While enabled it subscribes to
 * GameManager's game-over event. After a short real-time delay it shows either the revive popup or
 * the game-over panel, with best and score filled in. A counter on GameManager decides which game
 * overs are preceded by an interstitial ad. It enables in-app purchase buttons only while the
 * network is reachable, re-checking on focus and pause, and also handles pause, mute, tutorial and
 * scene reload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour {
	[SerializeField] private AnimationCurve curveIn;
	[SerializeField] private AnimationCurve curveOut;
	[SerializeField] private Text scoreText;
	[SerializeField] private Text coinsText;
	[SerializeField] private Text scoreTextGO;
	[SerializeField] private Text scoreTextPause;
	[SerializeField] private Text bestText;
	[SerializeField] private Text bestTextGO;
	[SerializeField] private Text bestTextPause;
	[SerializeField] private Text gameOverExtra;
	[SerializeField] private GameObject menuUI;
	[SerializeField] private GameObject shopUI;
	[SerializeField] private GameObject gameplayUI;
	[SerializeField] private GameObject gameOverUI;
	[SerializeField] private GameObject revivePopup;
	[SerializeField] private EasyAnimate collectEffect;
	[SerializeField] private EasyAnimate mainEffect;
	[SerializeField] private EasyAnimate overEffect;
	[SerializeField] private AdEffected[] adEffectedUI;
	[SerializeField] private Sprite[] audioIcons;
	[SerializeField] private Image[] audioButtons;
	[SerializeField] private Button[] iapButtons;
	[SerializeField] private GameObject tutorial;
	[SerializeField] private EasyAnimate[] animationEffects;
	private NetworkReachability internetConnection;

	void Awake() {
		internetConnection = Application.internetReachability;
		Canvas.ForceUpdateCanvases();
		// Starts with the positions for the no-ad layout, index 1.
		UpdateAdEffectedUI(false);
		// The setter also plays the coin collect animation.
		CoinsText = Stats.Instance.Coins.ToString();
		bestText.text = "Best: " + Stats.Instance.Best;

		UpdateIAPInteractability();
	}

	void Start() {
		mainEffect.Animate();
		mainEffect.AnimateChilds();
	}

	void UpdateIAPInteractability() {
		foreach (Button button in iapButtons) {
			// Any reachability, carrier or local network, enables the buttons.
			button.interactable = Application.internetReachability != NetworkReachability.NotReachable;
		}
	}

	public void RateUs() {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.veggierun");
	}

	public void ExitShop() {
		// With no interstitial ready, the menu is shown straight away.
		if(AdManager.Instance.InterstitialAvailable) {
			print("Debug: Interstitial available");
			AdManager.Instance.ShowInterstitial(OnInterstitialShown);
		}
		else {
			print("Debug: Interstitial not available");
			OnInterstitialShown();
		}
	}

	private void OnInterstitialShown() {
		menuUI.SetActive(true);
		foreach (EasyAnimate animation in animationEffects) {
			animation.Animate();
			animation.AnimateChilds();
		}
	}

	public void ShowTutorial() {
		// Shown only when no game has been recorded. Time stops, and GamesPlayed is set to 1 so
		// later calls skip this.
		if(Stats.Instance.GamesPlayed <= 0) {
			Time.timeScale = 0;
			tutorial.SetActive(true);
			Stats.Instance.GamesPlayed = 1;
		}
	}

	public void MoreGames() {
		Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
	}

	public string ScoreText {
		set {scoreText.text = value;}
	}

	public string CoinsText {
		set {
			coinsText.text = value;
			collectEffect.Animate();
		}
	}

	public void PauseUnPause(bool pause) {
		// Pausing also drops background volume to 0.4 and fills in the pause panel's texts.
		Time.timeScale = pause ? 0 : 1;
		SoundsManager.Instance.BackgroundVolume = pause ? 0.4f : 1;
		bestTextPause.text = "Best: " + Stats.Instance.Best;
		scoreTextPause.text = "Score: " + Stats.Instance.Score;
	}

	public void Home() {
		PauseUnPause(false);
		Reload();
	}

	public void Quit() {
		Application.Quit();
	}

	public void Mute() {
		SoundsManager.Instance.Mute = !SoundsManager.Instance.Mute;
	}

	public void UpdateAudioIcons(bool state) {
		foreach (Image button in audioButtons) {
			// false picks audioIcons[0], true picks audioIcons[1].
			button.sprite = audioIcons[Convert.ToInt32(state)];
		}
	}

	private void Reload() {
		SceneManager.LoadScene(0);
	}

	public void UpdateAdEffectedUI(bool adShown) {
		int index = adShown ? 0 : 1;
		foreach (AdEffected effected in adEffectedUI) {
			effected.UpdatePositions(index);
		}
	}

	private void GameOver(bool revive) {
		if(!revive) {
			GameManager.Instance.GameOverCount++;
			// Counts final game overs. From the second one on, an available ad plays first and
			// GameOverAfterAd resets the count, so with ads ready one shows on every second game
			// over.
			if(GameManager.Instance.GameOverCount >= 2 && AdManager.Instance.InterstitialAvailable) {
				AdManager.Instance.ShowInterstitial(GameOverAfterAd);
			}
			else {
				StartCoroutine(WaitAndGameOver(false));
			}
			return;
		}
		StartCoroutine(WaitAndGameOver(revive));
	}

	private void GameOverAfterAd() {
		GameManager.Instance.GameOverCount = 0;
		StartCoroutine(WaitAndGameOver(false));
	}

	private IEnumerator WaitAndGameOver(bool revive) {
		// A real-time wait, so it still elapses when timeScale is 0.
		yield return new WaitForSecondsRealtime(0.25f);
		gameOverUI.SetActive(!revive);
		revivePopup.SetActive(revive);
		bestText.text = "Best: " + Stats.Instance.Best;
		bestTextGO.text = bestText.text;
		scoreTextGO.text = "Score: " + Stats.Instance.Score;
		if(!revive) {
			// The message depends on GameManager's HasRevivedOnce flag.
			gameOverExtra.text = GameManager.Instance.HasRevivedOnce ? "Oops, tough luck." : "Go home noob.";
			overEffect.Animate();
			overEffect.AnimateChilds();
		}
	}

	void OnApplicationFocus(bool hasFocus) {
		print("Debug: OnApplicationFocus: " + hasFocus);
		UpdateIAPInteractability();
	}

	void OnApplicationPause(bool isPause) {
		print("Debug: OnApplicationPause: " + isPause);
		UpdateIAPInteractability();
	}

	void OnEnable() {
		GameManager.Instance.OnGameOver += GameOver;
	}

	void OnDisable() {
		// GameManager may already be destroyed during scene teardown, so it is checked first.
		if(GameManager.Instance) {
			GameManager.Instance.OnGameOver -= GameOver;
		}
	}
}
