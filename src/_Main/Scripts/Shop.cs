/*
 * Holds the shop items and their unlock state. On start it re-applies a bought bundle, then either
 * unlocks everything or refreshes the item displays. Buying deducts coins, unlocks the item and
 * selects it. The selection and the bundle flag persist in PlayerPrefs, and selecting also informs
 * GameManager.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Purchasing;

public class Shop : MonoBehaviour {
	private static Shop instance;
	[SerializeField] private List<Item> items;
	
	private bool BundlePurchased {
		get {return PlayerPrefs.GetInt("Bundle") == 1;}
		set {PlayerPrefs.SetInt("Bundle", value ? 1 : 0);}
	}

	public int LastSelected {
		get {return PlayerPrefs.GetInt("Last Selected");}
		set {
			PlayerPrefs.SetInt("Last Selected", value);
			GameManager.Instance.SelectCharacter(value);
		}
	}

	void Start() {
		if(BundlePurchased) {
			UnlockBundledItem();
		}

		if(Stats.Instance.UnlockAll) {
			UnlockThemAll();
		} else {
			SetupInfos();
		}
	}

	public void SetupInfos() {
		foreach(Item item in items) {item.SetupInfo();}
	}

	public static Shop Instance {
		get {
			if (!instance) {
				instance = FindObjectOfType<Shop>();
			}
			return instance;
		}
	}

	public void UnlockThemAll() {
		foreach(Item item in items) {
			item.Unlocked = true;
			item.forceUnlock = true;
		}
	}

	public void TryUnlockOrSelect(int id) {
		Item target = items[id];
		// Selection stores the item's own ID, not the list index passed in.
		if(target.Unlocked) LastSelected = target.ID;
		else {
			// Special items can't be bought with coins; only the bundle or unlock-all opens them.
			if(Stats.Instance.Coins >= target.coinsRequired && !target.notAvailable && !target.specialItem) {
				LastSelected = target.ID;
				Stats.Instance.Coins -= target.coinsRequired;
				target.Unlocked = true;
			}
		}
			// Every item refreshes, whether or not anything changed.
			foreach(Item item in items) {item.SetupInfo();}
	}

	private void UnlockBundledItem() {
		BundlePurchased = true;
		foreach(Item item in items) {
			if(item.specialItem) item.Unlocked = true;
		}
	}

	public void OnBundlePurchased(Product product) {
		UnlockBundledItem();
	}

	public void OnBundleFailedToPurchase(Product product, PurchaseFailureReason reason) {
		print("Purchasing: Failed becuse " + reason.ToString());
	}
}
