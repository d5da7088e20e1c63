/*
 * Sends an object to destination in about timefly seconds while stretching it along local x, then
 * destroys it. Start turns local x to point away from the destination. Fly moves at a constant
 * speed of distance divided by timefly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlyToJewel : MonoBehaviour {
    public float timefly;
    public Vector3 destination;
    float speed;
    float currenttime;
    Vector3 deltascale1;
    Vector3 deltascale2;
    Sprite sprite;

	// Use this for initialization
	void Start () {
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Atan2(-(destination - transform.position).y, -(destination - transform.position).x) * Mathf.Rad2Deg));
        StartCoroutine(Fly());
	}

    IEnumerator Fly()
    {
        currenttime = timefly;
        speed = Vector2.Distance(transform.position, destination) / timefly;
        bool moving = true;

        // The scale step is fixed from the first frame's deltaTime, so later frame lengths don't
        // change it.
        deltascale1 = new Vector3(Time.deltaTime * 6, 0, 0);
        deltascale2 = new Vector3(Time.deltaTime * 8, 0, 0);

        while (moving)
        {
            currenttime -= Time.deltaTime;
            // The object grows while more than half the time remains, then shrinks by the same
            // step.
            if (currenttime > timefly / 2)
            {
                transform.localScale += deltascale1;
            }
            else
            {
                transform.localScale -= deltascale1;
            }
            transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
            if(Vector2.Distance(transform.position,destination) <= 0.05f ){
                moving = false;
            }
            yield return null;
            
        }
        Destroy(gameObject);
        yield return null;
    }

}
