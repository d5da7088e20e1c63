/*
 * Moves the object along listPoint in order, with a new random speed for each leg. When it reaches
 * the last point, it wraps to index 0 if loop is set. Otherwise it jumps straight to the first
 * point and carries on toward the second.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


public class MoveOnListPoint : MonoBehaviour
{

    public List<Transform> listPoint = new List<Transform>();
    int nextPoint = 0, mintransparent=0, current_a=0;
    public float startspeed;
    public bool loop;
    SpriteRenderer cloudsprite;
    void Start()
    {
        nextPoint = 0;
        // The integer Random.Range excludes its upper bound of 32, so speeds run from 0.15 to 0.31
        // units per second.
        startspeed = UnityEngine.Random.Range(15, 32) / 100.0f;
         cloudsprite = this.GetComponentInChildren<SpriteRenderer>();
        
    }

    void Update()
    {
        // A point counts as reached within 0.1 units, and MoveTowards never overshoots it.
        if (Vector2.Distance(transform.position, listPoint[nextPoint].position) > 0.1f)
        {
            transform.position = Vector3.MoveTowards(transform.position, listPoint[nextPoint].position, startspeed * Time.deltaTime);

        }
        else
        {
            //Calculate next point
            if (nextPoint < listPoint.Count - 1)
            {
                nextPoint++;

            }
            else if (loop)
            {
                nextPoint = 0;
            }
            else
            {

                transform.position = listPoint[0].position;
                nextPoint = 1;


            }
            startspeed = UnityEngine.Random.Range(15, 32)/100.0f;

        }


    }

    /// <summary>
    /// Draws the path between each pair of consecutive points in the editor.
    /// </summary>
    void OnDrawGizmos()
    {
        for (int i = 0; i < listPoint.Count - 1; i++)
        {
            Gizmos.DrawLine(listPoint[i].position, listPoint[i + 1].position);
        }
    }
    IEnumerator TranSparentCloud()
    {
        mintransparent = UnityEngine.Random.Range(50, 150);
        bool up = false;
        bool down = true;
        yield return null;
    }


}
