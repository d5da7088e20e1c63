/*
 * Moves the object around a closed path of waypoints forever. Start picks a speed and a facing,
 * then the Flying coroutine steps toward the current waypoint each frame, may pause there, turns
 * toward the next one and wraps to the first after the last. Speed is rolled again at each
 * waypoint.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System.Xml.Serialization;

public class BeeFlying : MonoBehaviour
{
    public List<Transform> listPoint = new List<Transform>(); // list of Transform

    private int nextPoint; // point for the next position

    //Fade Cloud
    private int mintransparent;
    private int current_a;

    public float startspeed;

    public bool idle;

    // Use this for initialization
    void Start()
    {
        // set nextPoint to the start.
        nextPoint = 0;
        // Integer Random.Range excludes its maximum, so this gives 55 to 69 hundredths: 0.55 to
        // 0.69 units per second.
        startspeed = UnityEngine.Random.Range(55, 70) / 100f;
        if (listPoint[0].position.x > transform.position.x)
        {
            // A 180° turn about Y mirrors a 2D sprite; it is used when the target lies to the
            // right.
            transform.rotation = Quaternion.Euler(0, 180f, 0);
        }
        else transform.rotation = Quaternion.Euler(0, 0, 0);

        StartCoroutine(Flying());
    }

    IEnumerator Flying()
    {
        while (true)
        {
            // Arrival allows a 0.1 tolerance and compares x and y only, since Vector2 drops z.
            while (Vector2.Distance(transform.position, listPoint[nextPoint].position) > 0.1f)
            {
                transform.position = Vector3.MoveTowards(transform.position, listPoint[nextPoint].position, startspeed * Time.deltaTime);
                yield return null;
            }
            if (idle)
            {
                // 5 to 24 tenths, so the pause lasts 0.5 to 2.4 seconds.
                float timeidle = UnityEngine.Random.Range(5, 25) / 10f;
                yield return new WaitForSeconds(timeidle);
            }
            if (nextPoint < listPoint.Count - 1)
            {
                if (listPoint[nextPoint + 1].position.x > transform.position.x)
                {
                    transform.rotation = Quaternion.Euler(0, 180f, 0);
                }
                else transform.rotation = Quaternion.Euler(0, 0, 0);
                nextPoint++;
            }
            else
            {
                // After the last waypoint the index wraps to 0, which makes the path a loop.
                if (listPoint[0].position.x > transform.position.x)
                {
                    transform.rotation = Quaternion.Euler(0, 180f, 0);
                }
                else transform.rotation = Quaternion.Euler(0, 0, 0);
                nextPoint = 0;
            } 
            
            startspeed = UnityEngine.Random.Range(55, 70) / 100f;
            yield return null;
        }
    }

    //Draw line on scene
    void OnDrawGizmos()
    {  
        // Editor lines join consecutive waypoints; the last-to-first segment is not drawn.
        for (int a = 0; a < listPoint.Count - 1; a++)
        {
            Gizmos.DrawLine(listPoint[a].position, listPoint[a + 1].position);
        }
    }
}
