/*
 * Slides a UI RectTransform from its starting anchored position to the anchor origin and then
 * shows the claim button. When movetolistpoint is set it moves in two legs, going through the
 * point (56, 98) first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RewardAnimate : MonoBehaviour
{
    public RectTransform thisobject;
    Vector2 destinationPos;
    Vector2 startPos;
    public GameObject ClaimButton;
    public bool movetolistpoint;
    /// <summary>
    /// Lerp fraction shared by both coroutines, advanced by rate times frame time; Vector2.Lerp
    /// clamps it, so an overshoot on the last frame lands exactly on the destination.
    /// </summary>
    float t = 0;
    // Use this for initialization
    void Start()
    {
        destinationPos = Vector2.zero;
        startPos = thisobject.anchoredPosition;
        if (!movetolistpoint)
        {
            StartCoroutine(movingRect());
        }
        else
        {
            StartCoroutine(movingListPoint());
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    IEnumerator movingRect()
    {
        bool moving = true;
        while (moving)
        {
            // At 0.45 per second the slide takes about 2.2 seconds.
            t += .45f * Time.deltaTime;
            thisobject.anchoredPosition = Vector2.Lerp(startPos, destinationPos, t);
            
            if(t >= 1)
            {
                moving = false;
            }
            yield return null;
        }
        ClaimButton.SetActive(true);
        yield return null;
    }
    IEnumerator movingListPoint()
    {
        destinationPos = new Vector2(56, 98);
        bool moving = true;
        while (moving)
        {
            t += .55f * Time.deltaTime;
            thisobject.anchoredPosition = Vector2.Lerp(startPos, destinationPos, t);
            if (t >= 1)
            {
                moving = false;
            }
            yield return null;
        }
        // t is reset and the start becomes the first leg's end point, so the second leg runs from
        // 0 again at the same 0.55 per second, about 1.8 s each.
        t = 0;
        destinationPos = Vector2.zero;
        startPos = thisobject.anchoredPosition;
        moving = true;
        while (moving)
        {
            t += .55f * Time.deltaTime;
            thisobject.anchoredPosition = Vector2.Lerp(startPos, destinationPos, t);
            if (t >= 1)
            {
                moving = false;
            }
            yield return null;
        }
        ClaimButton.SetActive(true);
        yield return null;
    }
}
