/*
 * Pans and pinch-zooms the main orthographic camera by touch while MapManager.menuis_showing is
 * false, and keeps the view inside the map colliders. The static limits minX, maxX, minY and maxY
 * bound the camera centre. They are the map bounds inset by half the visible area, so Awake,
 * ResetMap and every pinch step recompute them. A one-finger drag moves the camera directly. On
 * release, the Inertia coroutine keeps it gliding with falling speed, and a new touch stops that
 * glide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraMovement : MonoBehaviour {
    public BoxCollider2D StartMap;
    public BoxCollider2D EndMap;
    public BoxCollider2D currentEndMap;
    private float camerahalfhieght;
    private float camerahalfwidth;
    private float posx;
    private float posy;
    float deltatimeswipe;
    Vector2 lastdeltaspeed;
    Vector2 deltaswipe;
    /// <summary>
    /// These bound the camera centre, not the map edges. Because they are static, all instances
    /// share and overwrite them.
    /// </summary>
    public static float minX, maxX, minY, maxY;
    float startdistacetouch;
    float speed = 0.015f;
    float maxorthographicSize;
    bool moved;
    public Transform allcloud;
    bool moving = false;
    Coroutine inertia;
    void Awake () {
        // Caps the view at 7.2 world units wide. At aspect 0.5625 the maximum half height is 3.6 /
        // 0.5625 = 6.4 and the half width is 6.4 × 0.5625 = 3.6. The view starts 0.75 smaller than
        // that.
        maxorthographicSize = 3.6f / Camera.main.aspect;
        Camera.main.orthographicSize = maxorthographicSize - 0.75f;

        camerahalfhieght = Camera.main.orthographicSize;
        camerahalfwidth = camerahalfhieght*Screen.width/Screen.height;

        minX = StartMap.bounds.min.x + camerahalfwidth;
        maxX = StartMap.bounds.max.x - camerahalfwidth;
        minY = StartMap.bounds.min.y + camerahalfhieght;
        // The top limit comes from whichever of EndMap and currentEndMap has the lower top edge.
        if(EndMap.bounds.max.y < currentEndMap.bounds.max.y){
            maxY = EndMap.bounds.max.y - camerahalfhieght;
        }else{
            maxY = currentEndMap.bounds.max.y - camerahalfhieght;
        }
    }

    public void ResetMap(){
        minX = StartMap.bounds.min.x + camerahalfwidth;
        maxX = StartMap.bounds.max.x - camerahalfwidth;
        minY = StartMap.bounds.min.y + camerahalfhieght;
         if(EndMap.bounds.max.y < currentEndMap.bounds.max.y){
            maxY = EndMap.bounds.max.y - camerahalfhieght;
        }else{
            maxY = currentEndMap.bounds.max.y - camerahalfhieght;
        }
        // Adding back half the height undoes the inset, so the clouds sit on the chosen map's top
        // edge.
        allcloud.position = new Vector3(0,maxY+camerahalfhieght,0);
    }
    
    // Update is called once per frame
    void Update () {
        

        if(!MapManager.menuis_showing){
            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    moved = false;
                    // A new touch stops the glide of the last drag.
                    if (inertia != null)
                    {
                        StopCoroutine(inertia);
                    }
                }
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    moved = true;
                    moving = false;
                    Vector2 deltaposition = Input.GetTouch(0).deltaPosition;
                    deltaswipe = Input.GetTouch(0).deltaPosition;
                    deltatimeswipe = Input.GetTouch(0).deltaTime;
                    // Stores the negated finger delta, in pixels, as the start velocity for
                    // Inertia. The camera moves against the finger, so the map follows the finger.
                    lastdeltaspeed.x = -deltaposition.x ;
                    lastdeltaspeed.y = -deltaposition.y ;
                    transform.Translate(-deltaposition.x * Time.deltaTime * 0.23f, -deltaposition.y * Time.deltaTime * 0.23f, 0f);
                    
                    posx = Mathf.Clamp(transform.position.x, minX, maxX);
                    posy = Mathf.Clamp(transform.position.y, minY, maxY);       
                    transform.position = new Vector3(posx, posy, transform.position.z);
                }

                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    if (moved)
                    {
                        // Only a touch that actually moved starts a glide, so a tap leaves the
                        // camera still.
                        inertia = StartCoroutine(Inertia(lastdeltaspeed, 30));
                        
                    }
                    
                    moving = true;
                }
                
            }
            
            if (Input.touchCount == 2)
            {
                if (Input.GetTouch(1).phase == TouchPhase.Began)
                {
                    // The start distance is recorded only when the second finger lands and is
                    // never refreshed.
                    startdistacetouch = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
                }
            }

            if (Input.touchCount == 2)
            {
                
                
                if (Input.GetTouch(0).phase == TouchPhase.Moved && Input.GetTouch(1).phase == TouchPhase.Moved)
                {
                    // Because the start distance stays fixed, the size change builds up every
                    // frame. Pinching from 800 to 600 pixels adds 0.05 per frame, which zooms out.
                    Camera.main.orthographicSize = Camera.main.orthographicSize + (startdistacetouch - Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position))/4000f;
                    // After clamping zoom to 1.8 up to the maximum, the half extents change, so
                    // the limits are recomputed and the position is clamped again.
                    Camera.main.orthographicSize = Mathf.Clamp(Camera.main.orthographicSize, 1.8f, maxorthographicSize);
                    camerahalfhieght= Camera.main.orthographicSize;
                    camerahalfwidth = camerahalfhieght*Screen.width/Screen.height;

                    minX = StartMap.bounds.min.x + camerahalfwidth;
                    maxX = StartMap.bounds.max.x - camerahalfwidth;
                    minY = StartMap.bounds.min.y + camerahalfhieght;
                    
                    if(EndMap.bounds.max.y < currentEndMap.bounds.max.y){
                        maxY = EndMap.bounds.max.y - camerahalfhieght;
                    }else{
                        maxY = currentEndMap.bounds.max.y - camerahalfhieght;
                    }

                    posx = Mathf.Clamp(transform.position.x, minX, maxX);
                    posy = Mathf.Clamp(transform.position.y, minY, maxY);
                 
                    transform.position = new Vector3(posx, posy, transform.position.z);

                }
            }
        }
        
        
    }

    /// <summary>
    /// Each frame subtracts lastspeed/friction, so with friction 30 the speed falls linearly over
    /// about 30 frames. The loop runs only while x keeps its starting sign, so a last horizontal
    /// delta of exactly zero gives no glide at all.
    /// </summary>
    IEnumerator Inertia(Vector2 lastspeed,float friction)
    {
        bool vxpossitive = false;
        if (lastspeed.x > 0)
        {
            vxpossitive = true;
        }

		float lastvx = lastspeed.x;
		float lastvy = lastspeed.y;

		float lastdeltavx = lastvx / friction;
		float lastdeltavy = lastvy / friction;
        while ((vxpossitive && lastvx >=0) || (!vxpossitive && lastvx <0)){
			
			lastvx -= lastdeltavx;
			lastvy -= lastdeltavy;

            // The step factor 0.2 is smaller than the drag's 0.23. Clamping after each step pins
            // the camera at a limit while the velocity runs down.
            transform.Translate(lastvx * Time.deltaTime *0.2f, lastvy * Time.deltaTime *0.2f, 0f);

            posx = Mathf.Clamp(transform.position.x, minX, maxX);
            posy = Mathf.Clamp(transform.position.y, minY, maxY);

            transform.position = new Vector3(posx, posy, transform.position.z);
            yield return null;
        }
        yield return null;
    }
}
