/*
 * A blocked jewel tile: its child renderer shows the jewel chosen by JewelBlockType, and each
 * value written to Hit cracks the block sprite until Hardness is reached. On the breaking hit it
 * asks the GridManager to free the cell at myX, myY with the jewel type and special, lowers the
 * level's spider block count and destroys itself.
 */
using UnityEngine;

public class JewelBlock : MonoBehaviour
{
    public int Hardness;
    public Sprite[] JewelsBlockState;
    public int JewelBlockType;
    public GridManager.Special _tilespecial;
    public GridManager grimanager;
    public LevelManager levelmanager;
    public int myX;
    public int myY;
    public ParticleSystem ParticleBlockBreak;
    private int hit;
    public Sprite[] jewelssprite;
    public GameObject objectchidren;

    private void Start()
    {
        hit = 0;
        objectchidren.GetComponent<SpriteRenderer>().sprite = jewelssprite[JewelBlockType];
    }

    /// <summary>
    /// Repeats Start's sprite setup, so the jewel image can follow a JewelBlockType set after Start
    /// ran.
    /// </summary>
    public void SetStartSprite()
    {
        objectchidren.GetComponent<SpriteRenderer>().sprite = jewelssprite[JewelBlockType];
    }
    public int Hit
    {
        get
        {
            return hit;
        }
        set
        {
            hit = value;
            SoundManager.PlaySound("chainbreak");
            if (hit >= Hardness)
            {
                if (hit != Hardness)
                {
                    return;
                }
                Instantiate(ParticleBlockBreak, transform.position, Quaternion.identity);
                grimanager.BreakTileBlock(myX, myY, JewelBlockType, _tilespecial);
                levelmanager.SpiderBlockCountDown--;
                Destroy(gameObject);
                return;
            }
            Instantiate(ParticleBlockBreak, transform.position, Quaternion.identity);
            GetComponent<SpriteRenderer>().sprite = JewelsBlockState[hit - 1];
        }
    }
    private void Update()
    {
    }
}
