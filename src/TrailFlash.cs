/*
 * Moves a trail-rendered object toward a destination at a constant speed, so the trip takes about
 * timefly seconds, and returns it to SimplePool about a second after it is enabled. Start or
 * SetTrailColor applies the sorting settings, computes the speed from the current position and
 * starts movement.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class TrailFlash : MonoBehaviour {

    public string layername;
    public int sortingorder;
    public Vector3 destination;
    TrailRenderer trail;
    public float timefly;
    float speed;
    bool moving;
    public Color startcolor;
    public Color endcolor;
    private float timetodestroy = 1.0f;
    // Use this for initialization
    void Start () {
        trail = GetComponent<TrailRenderer>();
        trail.sortingLayerName = layername;
        trail.sortingOrder = sortingorder;
        // Distance is measured in x and y only; for example, 4 units with timefly 0.5 gives speed
        // 8 units per second.
        speed = Vector2.Distance(this.transform.position, destination) / timefly;
        moving = true;
    }

    private void OnEnable()
    {
        // Rearms the despawn countdown each time a pooled instance is enabled again.
        timetodestroy = 1.0f;
    }

    public void SetTrailColor()
    {
        trail = GetComponent<TrailRenderer>();
        trail.sortingLayerName = layername;
        trail.sortingOrder = sortingorder;
        speed = Vector2.Distance(this.transform.position, destination) / timefly;
        moving = true;
        trail = GetComponent<TrailRenderer>();
        // Only SetTrailColor applies the colors; Start leaves the trail's own colors.
        trail.startColor = startcolor;
        trail.endColor = endcolor;
    }

    // Update is called once per frame
    void Update () {

        if ( moving )
        {
            this.transform.position = Vector3.MoveTowards(this.transform.position, destination, speed * Time.deltaTime);

            // Arrival is checked in x and y only, so a leftover z difference does not keep it
            // moving.
            if ( Vector2.Distance ( this.transform.position , destination ) <= 0.05f )
            {
                moving = false;
            }
            

        }

        // The countdown runs whether or not the object has arrived.
        if ( timetodestroy > 0.0 )
        {
            timetodestroy -= Time.deltaTime;
        }
        else
        {
            SimplePool.Despawn(this.gameObject);
        }
    }

    IEnumerator autodestroy()
    {
        yield return new WaitForSeconds (0.7f);
        SimplePool.Despawn(this.gameObject);
        yield return null;
    }
}
