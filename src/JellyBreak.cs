using UnityEngine;

public class JellyBreak : MonoBehaviour
{
    public int Rigid;
    public Sprite[] JellyState;
    private int hit;
    public LevelManager levelmanager;
    public ParticleSystem ParticleBreak;

    /// <summary>
    /// Each assignment plays the break sound, including the one that destroys the block and any
    /// assignment past Rigid.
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
            SoundManager.PlaySound("icebreak");
            // A hit equal to Rigid breaks the block; a hit above Rigid does nothing more, so the
            // countdown drops only once.
            if (this.hit >= this.Rigid)
            {
                if (this.hit != this.Rigid)
                {
                    return;
                }
                Object.Instantiate(this.ParticleBreak, base.transform.position, Quaternion.identity);
                // Decremented exactly once per block, on the hit that reaches Rigid.
                --this.levelmanager.IceBlockCountDown;
                Object.Destroy(base.gameObject);
                return;
            }
            Object.Instantiate(this.ParticleBreak, base.transform.position, Quaternion.identity);
            // Hit 1 shows JellyState[0], so JellyState needs at least Rigid - 1 sprites; a hit of
            // zero here would index -1.
            base.GetComponent<SpriteRenderer>().sprite = this.JellyState[this.hit - 1];
            return;
        }
    }
    private void Start()
    {
        this.hit = 0;
        return;
    }
}
