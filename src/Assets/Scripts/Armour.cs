using UnityEngine;

// The shield on a character: shown while the armour is on.
public class Armour : MonoBehaviour
{
    public bool IsEnabled
    {
        get
        {
            return gameObject.activeSelf;
        }

        set
        {
            gameObject.SetActive(value);
        }
    }
}
