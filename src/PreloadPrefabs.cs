/*
 * Warms SimplePool once per app run by spawning and then despawning fixed batches of effect
 * prefabs. The first instance is kept across scene loads, and the static preloaded flag makes
 * every later copy destroy itself in Awake.
 */
using UnityEngine;

public class PreloadPrefabs : MonoBehaviour
{

    public GameObject[] scoreparticle = new GameObject[10];
    public GameObject[] effect = new GameObject[3];
    public GameObject[] fruitParticle = new GameObject[6];
    public GameObject flashtrail;

    public GameObject particlefruit;


    public GameObject lightprefab;


    public static bool preloaded;


    void Awake()
    {
        // The copy kept from the first load already holds the pools; a later load drops its own.
        if (preloaded)
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
    }
    // Use this for initialization
    void Start()
    {
        // The flag is set before Preload runs, so the batches are created only once.
        if (!preloaded)
        {
            preloaded = true;

            Preload();
        }
    }
    /// <summary>
    /// All total instances are spawned before any is despawned, so that many objects exist at the
    /// same time before all of them are handed back to the pool.
    /// </summary>
    void PreloadGameobject(GameObject _prefabs, int total)
    {
        GameObject[] spawnobject = new GameObject[total];
        for (int i = 0; i < total; i++)
        {
            spawnobject[i] = SimplePool.Spawn(_prefabs, Vector3.zero, Quaternion.identity);
        }
        for (int i = 0; i < total; i++)
        {
            SimplePool.Despawn(spawnobject[i]);
        }
    }
    void Preload()
    {
        PreloadGameobject(particlefruit, 30);
        PreloadGameobject(lightprefab, 70);

        // Only score particles 0 to 3 and 9 are warmed here; the other scoreparticle slots are not
        // touched.
        PreloadGameobject(scoreparticle[0], 40);
        PreloadGameobject(scoreparticle[1], 30);
        PreloadGameobject(scoreparticle[2], 60);
        PreloadGameobject(scoreparticle[3], 15);
        PreloadGameobject(scoreparticle[9], 40);

        PreloadGameobject(effect[0], 30);
        PreloadGameobject(effect[1], 20);
        PreloadGameobject(effect[2], 20);
        PreloadGameobject(flashtrail, 30);

        PreloadGameobject(fruitParticle[0], 20);
        PreloadGameobject(fruitParticle[1], 20);
        PreloadGameobject(fruitParticle[2], 20);
        PreloadGameobject(fruitParticle[3], 20);
        PreloadGameobject(fruitParticle[4], 20);
        PreloadGameobject(fruitParticle[5], 20);
    }
}
