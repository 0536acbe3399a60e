/*
 * Holds run and saved player numbers. Score and distance live in memory, while best, coins, games
 * played and the unlock-all flag persist in PlayerPrefs. Several setters push the new value to
 * GameManager, the leaderboard or the shop. Retry is subscribed while enabled and resets distance.
 */
using UnityEngine;
using UnityEngine.Events;

public class Stats : MonoBehaviour {
	private static Stats instance;
	private int score;
	private float distanceTraveled;

	public static Stats Instance {
		get {
			if(!instance) {
				instance = FindObjectOfType<Stats>();
			}
			return instance;
		}
	}

	public int Score {
		get {return score;}
		set {
			score = value;
			GameManager.Instance.UpdateScore(score.ToString());
		}
	}

	public int Best {
		get {return PlayerPrefs.GetInt("Best");}
		set {
			PlayerPrefs.SetInt("Best", value);
			Leaderboards.instance.AddScoreToLeaderBorad(Best);
		}
	}

	public bool UnlockAll {
		get {return PlayerPrefs.GetInt("UA") == 1;}
		set {
			PlayerPrefs.SetInt("UA", value ? 1 : 0);
			Shop.Instance.UnlockThemAll();
		}
	}

	public int Coins {
		get { return PlayerPrefs.GetInt("Coin"); }
		set {
			PlayerPrefs.SetInt("Coin", value);
			GameManager.Instance.UpdateCoins(Coins.ToString());
		}
	}

	public int GamesPlayed {
		get {return PlayerPrefs.GetInt("GP");}
		set {PlayerPrefs.SetInt("GP", value);}
	}

	public float DistanceTraveled {
		get {return distanceTraveled;}
		set {
			distanceTraveled = value;
			// Score updates only when the whole part changes: going from 12.3 to 12.9 keeps 12,
			// while going from 12.9 to 13.1 sets 13.
			if((int)distanceTraveled != Score)
				Score = (int)distanceTraveled;
		}
	}

	private void Retry() {
		DistanceTraveled = 0;
	}

	void OnEnable() {
		GameManager.Instance.OnRetry += Retry;
	}

	void OnDisable() {
		GameManager.Instance.OnRetry -= Retry;
	}
}
