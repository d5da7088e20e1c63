/*
 * Drives one level marker on the world map: it shows the level number and stars from PlayerPrefs,
 * and for the furthest unlocked level it plays the unlock sequence. Start decides whether this
 * marker is the current end of progress (active with zero stars) and sets lastpoint. It then
 * always starts UnlockNewLevel. That coroutine centres and clamps the camera and, while the shared
 * MapManager.unlocknewlevel flag is set, walks the Minner from the previous marker to this one.
 * The Minner then breaks the lock with sounds and particles before the arrow moves over. The
 * coroutine always ends by enabling the marker and its stars.
 */
using DragonBones;
using System.Collections;
using UnityEngine;

public class PlayerSelect : MonoBehaviour
{
    //text
    Vector3 number1_1 = new Vector3(0, 0.04f, 0);
    Vector3 number2_1 = new Vector3(-0.07f, 0.04f, 0);
    Vector3 number2_2 = new Vector3(0.07f, 0.04f, 0);
    Vector3 number3_1 = new Vector3(-0.14f, 0.04f, 0);
    Vector3 number3_2 = new Vector3(0, 0.04f, 0);
    Vector3 number3_3 = new Vector3(0.14f, 0.04f, 0);
    /// <summary>
    /// Digit sprites indexed by digit value 0 to 9; SetTextLevel reads them with the level's
    /// decimal digits, so it covers levels 0 to 999.
    /// </summary>
    public Sprite[] number = new Sprite[10];

    public int level;
    public GameObject star1, star2, star3;
    public GameObject active;
    public GameObject starblack1, starblack2, starblack3;
    public GameObject number1, number2, number3;
    /// <summary>
    /// Set in Start when this level is active but has no stars yet, which marks it as the current
    /// end of progress; UnlockNewLevel only moves the camera and plays the unlock for that marker.
    /// </summary>
    private bool lastpoint = false;
    /// <summary>
    /// Assigned in UnlockNewLevel and read by SetLayerTree, so SetLayerTree must not run before it
    /// is set.
    /// </summary>
    GameObject minner;
    private void Awake()
    {
    }
    /// <summary>
    /// Clamps the camera into the CameraMovement bounds right after UnlockNewLevel centres it on
    /// this marker; StartCoroutine runs the body up to its yield at once, so the clamp happens in
    /// the same frame.
    /// </summary>
    IEnumerator Setcamerapos()
    {
        float posx = Mathf.Clamp(Camera.main.transform.position.x, CameraMovement.minX, CameraMovement.maxX);
        float posy = Mathf.Clamp(Camera.main.transform.position.y, CameraMovement.minY, CameraMovement.maxY);
        Camera.main.transform.position = new Vector3(posx, posy, Camera.main.transform.position.z);
        yield return null;
    }
    /// <summary>
    /// Shows the level number with one sprite per decimal digit and picks the spacing by digit
    /// count. For level 123, number1 gets number[1], number2 gets number[(123 - 100) / 10] =
    /// number[2], and number3 gets number[123 - 120] = number[3]. For level 47 it shows number[4]
    /// and number[7] at ±0.07. It only ever activates digit objects and never hides one.
    /// </summary>
    void SetTextLevel()
    {
        if (level >= 100)
        {
            number1.SetActive(true);

            number1.GetComponent<SpriteRenderer>().sprite = number[level / 100];
            number1.transform.localPosition = number3_1;
            
            number2.SetActive(true);

            number2.GetComponent<SpriteRenderer>().sprite = number[(level - ((level / 100) * 100)) / 10];
            number2.transform.localPosition = number3_2;
            
            number3.SetActive(true);

            number3.GetComponent<SpriteRenderer>().sprite = number[level - ((level / 10) * 10)];
            number3.transform.localPosition = number3_3;
        }
        else if (level >= 10)
        {
            number1.SetActive(true);

            number1.GetComponent<SpriteRenderer>().sprite = number[level / 10];
            number1.transform.localPosition = number2_1;
            
            number2.SetActive(true);

            number2.GetComponent<SpriteRenderer>().sprite = number[level - ((level / 10) * 10)];
            number2.transform.localPosition = number2_2;
        }
        else if (level < 10)
        {
            number1.SetActive(true);

            number1.GetComponent<SpriteRenderer>().sprite = number[level];
            number1.transform.localPosition = number1_1;
        }
    }
    // Use this for initialization
    void Start()
    {
        // Only active levels show anything; totalstar 0 means unlocked but not yet cleared.
        if (PlayerPrefs.GetInt("activelevel" + level.ToString()) == 1)
        {
            if (PlayerPrefs.GetInt("totalstar" + level.ToString()) == 0)
            {
                // The number is held back when an unlock animation will show it later in
                // UnlockNewLevel; level 1 always shows it here.
                if(level == 1 || !MapManager.unlocknewlevel)
                {
                    SetTextLevel();
                }
                // Preselects this level for GridManager and places the end-of-map object 14 units
                // above this marker before the camera's ResetMap is called.
                GridManager.LEVEL_SELECTED = level;
                lastpoint = true;
                GameObject.Find("currentEndMap").transform.position = new Vector3(0, transform.position.y + 14, 0);
                Camera.main.GetComponent<CameraMovement>().ResetMap();
            }
            else
            {
                SetTextLevel();
            }
        }
        // Started for every marker; the coroutine itself checks lastpoint and the unlock flag.
        StartCoroutine(UnlockNewLevel());
    }
    IEnumerator UnlockNewLevel()
    {
        if (lastpoint)
        {
            // Centre the camera on this marker, then clamp it into bounds.
            Camera.main.transform.position = new Vector3(this.transform.position.x, transform.position.y, Camera.main.transform.position.z);
            StartCoroutine(Setcamerapos());
            // MapManager.unlocknewlevel is static and shared by all markers. When it is set, the
            // wave, the arrow and the Minner are parked at this marker. Random.Range(0, 2) returns
            // 0 or 1, which picks the idle facing with even odds.
            if (MapManager.unlocknewlevel)
            {
                GameObject wave = GameObject.Find("wave");
                GameObject arrow = GameObject.Find("Arrow");

                wave.transform.position = transform.position;
                arrow.transform.position = transform.position;

                SetTextLevel();

                minner = GameObject.Find("Minner");
                if (Random.Range(0, 2) == 0)
                {
                    minner.transform.position = transform.position + new Vector3(-0.6f, -0.3f, 0);
                    minner.GetComponent<UnityArmatureComponent>().animation.Play("idle", -1);
                }
                else
                {
                    minner.transform.position = transform.position + new Vector3(0.6f, -0.3f, 0);
                    minner.GetComponent<UnityArmatureComponent>().animation.Play("idle_left", -1);
                }
                SetLayerTree();
            }
        }
        // For levels above 1 the unlock is played as a walk from the previous marker, found by its
        // scene name Level (n - 1). This block overrides the positions just set above, so the wave
        // and the arrow start at the old marker.
        if (lastpoint && level > 1)
        {
            if (MapManager.unlocknewlevel)
            {
                bool moving = true;
                bool minnermoving = true;
                GameObject oldpoint = GameObject.Find("Level (" + (level - 1).ToString() + ")");
                minner = GameObject.Find("Minner");
                SetLayerTree();
                UnityArmatureComponent unityArmatureComponent = minner.GetComponent<UnityArmatureComponent>();
                GameObject wave = GameObject.Find("wave");
                GameObject arrow = GameObject.Find("Arrow");
                wave.transform.position = oldpoint.transform.position;
                arrow.transform.position = oldpoint.transform.position;

                // Direction follows x. If this marker is to the right, the Minner starts 0.4 left
                // of the old marker, stops 0.9 left of this one and uses right-facing clips.
                // Otherwise the offsets and clips are mirrored.
                if (transform.position.x > oldpoint.transform.position.x)
                {
                    Vector3 destination = this.transform.position + new Vector3(-0.9f, -0.25f, 0);
                    minner.transform.position = oldpoint.transform.position + new Vector3(-0.4f, -0.3f, 0);
                    // The walk clip plays 1.4 times faster while the Minner moves at 0.55 units
                    // per second; timeScale goes back to 1 before the hit.
                    unityArmatureComponent.animation.timeScale = 1.4f;

                    if (Random.Range(0, 2) == 0)
                    {
                        unityArmatureComponent.animation.Play("walk", -1);
                    }
                    else
                    {
                        unityArmatureComponent.animation.Play("walk2", -1);
                    }

                    // MoveTowards returns the destination exactly once it is within one step, so
                    // the exact Equals check ends the loop.
                    while (minnermoving)
                    {
                        minner.transform.position = Vector3.MoveTowards(minner.transform.position, destination, 0.55f * Time.deltaTime);
                        if (minner.transform.position.Equals(destination))
                        {
                            minnermoving = false;
                            minner.transform.position = destination;
                        }
                        yield return null;
                    }

                    unityArmatureComponent.animation.timeScale = 1f;
                    // Trees are sorted again because the Minner's y has changed.
                    SetLayerTree();
                    // The chain sounds (at 0.6 s and 1.2 s) and the break particles (at 2.17 s)
                    // run alongside the hit clip, which plays once. The loop below waits for the
                    // clip to end before returning to idle.
                    StartCoroutine(PlaySoundBreak());
                    unityArmatureComponent.animation.Play("hit", 1);
                    StartCoroutine(PlayParticleBreak());

                    while (unityArmatureComponent.animation.isPlaying)
                    {
                        yield return null;
                    }
                    unityArmatureComponent.animation.Play("idle", -1);

                    // The arrow slides to this marker at 0.7 units per second without being
                    // awaited, while the number and the wave appear at once.
                    StartCoroutine(MovingGameObjectToDes(arrow, this.transform.position, 0.7f));
                    SetTextLevel();
                    wave.transform.position = this.transform.position;
                }
                else
                {
                    Vector3 destination = this.transform.position + new Vector3(0.9f, -0.25f, 0);
                    minner.transform.position = oldpoint.transform.position + new Vector3(0.4f, -0.3f, 0);
                    unityArmatureComponent.animation.timeScale = 1.4f;
                    if (Random.Range(0, 2) == 0)
                    {
                        unityArmatureComponent.animation.Play("walk_left", -1);
                    }
                    else
                    {
                        unityArmatureComponent.animation.Play("walk2_left", -1);
                    }

                    while (minnermoving)
                    {
                        minner.transform.position = Vector3.MoveTowards(minner.transform.position, destination, 0.55f * Time.deltaTime);
                        if (minner.transform.position.Equals(destination))
                        {
                            minnermoving = false;
                            minner.transform.position = destination;
                        }
                        yield return null;
                    }

                    unityArmatureComponent.animation.timeScale = 1f;
                    SetLayerTree();
                    StartCoroutine(PlaySoundBreak());
                    unityArmatureComponent.animation.Play("hit_left", 1);
                    StartCoroutine(PlayParticleBreak());

                    while (unityArmatureComponent.animation.isPlaying)
                    {
                        yield return null;
                    }
                    unityArmatureComponent.animation.Play("idle_left", -1);

                    StartCoroutine(MovingGameObjectToDes(arrow, this.transform.position, 0.7f));
                    SetTextLevel();
                    wave.transform.position = this.transform.position;
                }

                // Clearing the shared flag stops the unlock from replaying; only this level > 1
                // path clears it.
                MapManager.unlocknewlevel = false;
            }
        }
        // This runs after any walk animation, so a newly unlocked marker becomes clickable only
        // once the walk ends. The three black outlines are always shown and 1 to 3 filled stars
        // are layered over them; any other totalstar value leaves just the outlines.
        if (PlayerPrefs.GetInt("activelevel" + level.ToString()) == 1)
        {
           
            gameObject.GetComponent<CircleCollider2D>().enabled = true;
            active.SetActive(true);
            starblack1.SetActive(true);
            starblack2.SetActive(true);
            starblack3.SetActive(true);
            switch (PlayerPrefs.GetInt("totalstar" + level.ToString()))
            {
                case 1:
                    star1.SetActive(true);
                    break;
                case 2:
                    star1.SetActive(true);
                    star2.SetActive(true);
                    break;
                case 3:
                    star1.SetActive(true);
                    star2.SetActive(true);
                    star3.SetActive(true);
                    break;
            }
        }
    }
    /// <summary>
    /// Moves an object toward the destination at speed units per second, one step per frame, and
    /// stops when it arrives; used here for the arrow.
    /// </summary>
    IEnumerator MovingGameObjectToDes(GameObject thisobject, Vector3 destination, float speed)
    {
        bool moving = true;
        while (moving)
        {
            thisobject.transform.position = Vector3.MoveTowards(thisobject.transform.position, destination, speed * Time.deltaTime);
            if (thisobject.transform.position.Equals(destination))
            {
                moving = false;
                thisobject.transform.position = destination;
            }
            yield return null;
        }
        yield return null;
    }
    /// <summary>
    /// Waits 2.17 s, then plays the break sounds and fires the breaknewlevel particle system 0.17
    /// above this marker.
    /// </summary>
    IEnumerator PlayParticleBreak()
    {
        yield return new WaitForSeconds(2.17f);

        SoundManager.PlaySound("rockbreak");
        SoundManager.PlaySound("chainbreak");

        GameObject breaknewlevel = GameObject.Find("breaknewlevel");
        breaknewlevel.transform.position = transform.position + new Vector3(0, 0.17f, 0);
        breaknewlevel.GetComponent<ParticleSystem>().Play();
        yield return null;
    }
    IEnumerator PlaySoundBreak()
    {
        yield return new WaitForSeconds(0.6f);
        SoundManager.PlaySound("chainbreak");
        yield return new WaitForSeconds(0.6f);
        SoundManager.PlaySound("chainbreak");
        yield return null;
    }
    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Sorts every object tagged tree against the Minner's height: trees higher than it get order 6
    /// and the rest get 8, so drawing depth follows vertical position.
    /// </summary>
    void SetLayerTree()
    {
        GameObject[] treelist = GameObject.FindGameObjectsWithTag("tree");
        for (int j=0; j<treelist.Length; j++)
        {
            if (treelist[j].transform.position.y > minner.transform.position.y)
            {
                treelist[j].GetComponent<SpriteRenderer>().sortingOrder = 6;
            }
            else
            {
                treelist[j].GetComponent<SpriteRenderer>().sortingOrder = 8;
            }
        }
    }
}
