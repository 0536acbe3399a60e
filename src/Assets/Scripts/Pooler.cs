/*
 * Creates fixed-size pools of hurdle and collectible prefabs in Awake and hands out inactive
 * instances. For each prefab it makes hurdlesCount or collectiblesCount inactive copies under a
 * holder object named after the prefab and stores them under the prefab's array index. The Get
 * methods return the first inactive copy; callers activate it, and deactivating it returns it to
 * the pool. Pools never grow, so a request returns null once every copy is active.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pooler : MonoBehaviour
{
    private static Pooler instance;

    public static Pooler Instance
    {
        get
        {
            if(!instance)
            {
                instance = FindObjectOfType<Pooler>();
            }
            return instance;
        }
    }
    [SerializeField] int hurdlesCount;
    [SerializeField] int collectiblesCount;
    

    [SerializeField] GameObject[] hurdlesToPool;
    [SerializeField] GameObject[] collectiblesToPool;

    Dictionary<int, List<Hurdle>> hurdles = new Dictionary<int, List<Hurdle>>();
    Dictionary<int, List<Collectible>> collectibles = new Dictionary<int, List<Collectible>>();

    private void Awake()
	{
		FillPool();
	}

	private void FillPool()
    {
        GameObject hurdlesHolder = new GameObject("Hurdles");
        hurdlesHolder.transform.SetParent(transform);
        for (int i = 0; i < hurdlesToPool.Length; i++)
        {
            GameObject target = hurdlesToPool[i];

            GameObject holder = new GameObject(target.name + "s");
            holder.transform.SetParent(hurdlesHolder.transform);
            // The key is the prefab's array position, so a Get call with any other index throws
            // KeyNotFoundException.
            hurdles[i] = new List<Hurdle>();

            for (int j = 0; j <  hurdlesCount; j++)
            {
                GameObject h = Instantiate(target, holder.transform);
                // GetComponent returns null if a prefab lacks the component, leaving a null entry
                // that breaks the Get scans.
                hurdles[i].Add(h.GetComponent<Hurdle>());
                h.SetActive(false);
                // Names copies by prefab and number, so a prefab "Cone" gives "Cone#0", "Cone#1"
                // and so on under a holder named "Cones".
                h.name = target.name + "#" + j;
                
            }
        }

        GameObject collectiblesHolder = new GameObject("Collectibles");
        collectiblesHolder.transform.SetParent(transform);
        for (int i = 0; i < collectiblesToPool.Length; i++)
        {
            GameObject target = collectiblesToPool[i];

            GameObject holder = new GameObject(target.name + "s");
            holder.transform.SetParent(collectiblesHolder.transform);
            collectibles[i] = new List<Collectible>();

            for (int j = 0; j < collectiblesCount; j++)
            {
                GameObject h = Instantiate(target, holder.transform);
                collectibles[i].Add(h.GetComponent<Collectible>());
                h.SetActive(false);
                h.name = target.name + "#" + j;
            }
        }
    }

    public Hurdle GetHurdle(int index)
    {
        // Linear scan using activeSelf, the object's own flag, so a copy counts as in use whenever
        // it is switched on, whatever its parents' state.
        List<Hurdle> list = hurdles[index];
        foreach(Hurdle h in list)
        {
            if (!h.gameObject.activeSelf)
                return h;
        }
        return null;
    }
    public Collectible GetCollectible(int index)
    {
        List<Collectible> list = collectibles[index];
        foreach (Collectible h in list)
        {
            if (!h.gameObject.activeSelf)
                return h;
        }
        return null;
    }

}
