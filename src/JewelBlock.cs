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
        this.hit = 0;
        // JewelBlockType indexes jewelssprite directly, so it must lie within 0 to
        // jewelssprite.Length - 1.
        this.objectchidren.GetComponent<SpriteRenderer>().sprite = this.jewelssprite[this.JewelBlockType];
        return;
    }

    public void SetStartSprite()
    {
        this.objectchidren.GetComponent<SpriteRenderer>().sprite = this.jewelssprite[this.JewelBlockType];
        return;
    }
    /// <summary>
    /// Hit counts up to Hardness; the block breaks only on the assignment that equals Hardness, and
    /// later assignments only replay the sound.
    /// </summary>
    public int Hit
    {
        get
        {
            return this.hit;
        }
        set
        {
            this.hit = value;
            SoundManager.PlaySound("chainbreak");
            if (this.hit >= this.Hardness)
            {
                if (this.hit != this.Hardness)
                {
                    return;
                }
                Object.Instantiate(this.ParticleBlockBreak, base.transform.position, Quaternion.identity);
                // The grid is told about the break before this object is destroyed, passing this
                // block's cell, jewel type and special flag.
                this.grimanager.BreakTileBlock(this.myX, this.myY, this.JewelBlockType, this._tilespecial);
                // Reached once per block, so SpiderBlockCountDown falls by exactly one for each
                // broken jewel block.
                --this.levelmanager.SpiderBlockCountDown;
                Object.Destroy(base.gameObject);
                return;
            }
            Object.Instantiate(this.ParticleBlockBreak, base.transform.position, Quaternion.identity);
            // Hit 1 maps to JewelsBlockState[0]; the array must hold Hardness - 1 states, and a
            // hit of zero would index -1.
            base.GetComponent<SpriteRenderer>().sprite = this.JewelsBlockState[this.hit - 1];
            return;
        }
    }
    private void Update()
    {
        return;
    }
}
