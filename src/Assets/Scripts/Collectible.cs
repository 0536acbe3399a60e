using UnityEngine;

public class Collectible : MonoBehaviour
{
    // Takes it out of play, so that the Pooler can hand it out again.
    public void ResetForReuse()
    {
        gameObject.SetActive(false);
    }
}
