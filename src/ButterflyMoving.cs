/*
 * Moves the object along waypoints only when butterfly is set, and turns it about Z to point along
 * its travel. The Flying coroutine walks to each point and may pause. It then advances, wraps to
 * the first point when loop is set, or jumps back to the first point and heads for the second.
 * Speed is rolled again between points.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System.Xml.Serialization;

public class ButterflyMoving : MonoBehaviour
{
    public List<Transform> listPoint = new List<Transform>(); // list of Transform

    private int nextPoint; // point for the next position

    //Fade Cloud
    private int mintransparent;
    private int current_a;

    public float startspeed;

    public bool loop;
    public bool butterfly;

    public bool idle;

    private SpriteRenderer cloudsprite;

    private Quaternion rotate2vector;

    private Vector3 angle2point;

    // Use this for initialization
    void Start()
    {
        // set nextPoint to the start.
        nextPoint = 0;
        // This gives 0.55 to 0.69 units per second, since integer Random.Range excludes 70.
        startspeed = UnityEngine.Random.Range(55, 70) / 100f;
        cloudsprite = GetComponentInChildren<SpriteRenderer>();
        if (butterfly)
        {
            rotate2vector = Quaternion.FromToRotation(transform.position - listPoint[0].position,Vector3.right);
            angle2point = transform.position - listPoint[0].position;            
            // The vector runs from the waypoint to the object, and 90° is added to its angle.
            // Example: a waypoint straight to the right gives (-1,0), atan2 gives 180°, and the
            // rotation is 270°.
            transform.rotation = Quaternion.Euler(0, 0, (Mathf.Atan2(angle2point.y, angle2point.x) * Mathf.Rad2Deg) + 90f);            
        }
        StartCoroutine(Flying());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator Flying()
    {
        // With butterfly false the loop never runs and the coroutine ends at once, so the object
        // stays put.
        while (butterfly)
        {
            while (Vector2.Distance(transform.position, listPoint[nextPoint].position) > 0.1f)
            {                
                transform.position = Vector3.MoveTowards(transform.position, listPoint[nextPoint].position, startspeed * Time.deltaTime);
                yield return null;
            }

            if (idle)
            {
                // The pause lasts 0.5 to 1.4 seconds.
                float timeidle = UnityEngine.Random.Range(5, 15) / 10f;
                yield return new WaitForSeconds(timeidle);
            }

            if (nextPoint < listPoint.Count - 1)
            {
                if (butterfly)
                {
                    angle2point = transform.position - listPoint[nextPoint+1].position;
                    transform.rotation = Quaternion.Euler(0, 0, (Mathf.Atan2(angle2point.y, angle2point.x) * Mathf.Rad2Deg) + 90f);                    
                }
                nextPoint++;
            }              
            else if (loop)
            {
                if (butterfly)
                {
                    angle2point = transform.position - listPoint[0].position;
                    transform.rotation = Quaternion.Euler(0, 0, (Mathf.Atan2(angle2point.y, angle2point.x) * Mathf.Rad2Deg) + 90f);                    
                }
                nextPoint = 0;
            }                
            else
            {
                // Without loop the object snaps to the first point instead of flying there, then
                // continues toward the second.
                transform.position = listPoint[0].position;
                nextPoint = 1;                
            }                
            startspeed = UnityEngine.Random.Range(55, 70) / 100f;
            yield return null;            
        }     
        
        yield return null;
    }

    //Draw line on scene
    void OnDrawGizmos()
    {  
        // Editor gizmo lines join consecutive waypoints only.
        for (int a = 0; a < listPoint.Count - 1; a++)
        {
            Gizmos.DrawLine(listPoint[a].position, listPoint[a + 1].position);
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
