/*
 * Tile that cracks per hit: setting Hit plays a sound, then either swaps the damage sprite or,
 * once Hit equals Rigid, breaks the tile.
 */
using UnityEngine;

public class JellyBreak : MonoBehaviour
{
    public int Rigid;
    public Sprite[] JellyState;
    private int hit;
    public LevelManager levelmanager;
    public ParticleSystem ParticleBreak;

    public int Hit
    {
        get
        {
            return hit;
        }
        set
        {
            hit = value;
            SoundManager.PlaySound("icebreak");
            if (hit >= Rigid)
            {
                // With Rigid 3, hits 1 and 2 show JellyState[0] and [1], and hit 3 lowers the ice
                // count once and destroys the tile; larger values only play the sound.
                if (hit != Rigid)
                {
                    return;
                }
                Instantiate(ParticleBreak, transform.position, Quaternion.identity);
                levelmanager.IceBlockCountDown--;
                Destroy(gameObject);
                return;
            }
            Instantiate(ParticleBreak, transform.position, Quaternion.identity);
            GetComponent<SpriteRenderer>().sprite = JellyState[hit - 1];
        }
    }
    private void Start()
    {
        hit = 0;
    }
}
