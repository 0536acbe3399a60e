/*
 * A shop entry that shows its price and its state. Unlock state is kept in PlayerPrefs under "I-"
 * + ID, where 1 means unlocked, and forceUnlock overrides it. Setting Unlocked to true zeroes the
 * price and marks the entry selected. SetupInfo takes the label and colour from the Shop's last
 * selected ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class Item : MonoBehaviour
{
    public int ID;
    public int coinsRequired;
    public bool specialItem;
    public bool notAvailable;
    public bool forceUnlock;

    Text infoText;
    Text coinsText;
    Image buttonSprite;

    public bool Unlocked { get
        {
            if (forceUnlock)
                return true;
            // A missing key reads as 0, so an item with no saved entry is locked.
            return PlayerPrefs.GetInt("I-" + ID) == 1; } set { PlayerPrefs.SetInt("I-" + ID, System.Convert.ToInt32(value)); if (value) { OnUnlockOrSelect(); SetupInfo(); } } }

    private void Awake()
    {
        Text[] texts = GetComponentsInChildren<Text>();
        // Relies on hierarchy order: the first Text child is the info label, the second is the
        // price, and the first child holds the button Image.
        infoText = texts[0];
        coinsText = texts[1];
        buttonSprite = transform.GetChild(0).GetComponent<Image>();
        if(Unlocked)
        {
            coinsRequired = 0;
        }
    }
    private void OnEnable()
    {
        SetupInfo();
    }
    void OnUnlockOrSelect()
    {
        coinsRequired = 0;
        infoText.text = "Selected";
        buttonSprite.color = Color.black;
    }
    public void SetupInfo()
    {
        bool selected = Shop.Instance.LastSelected == ID;
        // Precedence: Selected, then Coming Soon, then Locked, then Select.
        string info = selected ? "Selected" : notAvailable ?  "Coming Soon" : !Unlocked ? "Locked" : "Select";
        coinsText.text = specialItem ? "Bundled Item" : coinsRequired.ToString();
        buttonSprite.color = selected ? Color.black : Color.white;
        infoText.text = info;
    }
}
