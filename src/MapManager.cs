/*
 * Runs the level-select map. A left click on a collider in levelmask stores that level in
 * GridManager.LEVEL_SELECTED, plays the closing leaf animation and sets LoadingAnimation to load
 * scene index 3. The static menuis_showing flag blocks further clicks. SetCameraPos centres the
 * wave marker and the camera on the chosen level.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class MapManager : MonoBehaviour
{
    GameObject currentlevel;
    public GameObject wave;
    public LayerMask levelmask;
    public GameObject loadingtp;

    public static bool unlocknewlevel;
    public static bool menuis_showing;
    public GameObject loadingleaf;
    void Awake()
    {
        // Restores normal time in case an earlier pause left timeScale at zero.
        Time.timeScale = 1;
        // GetInt returns 0 for a missing key, so on the first run the key is stored as 1.
        if (PlayerPrefs.GetInt("activelevel1") == 0)
            PlayerPrefs.SetInt("activelevel1", 1);

    }
    void Start()
    {
        menuis_showing = false;
    }
  
    IEnumerator SetCameraPos()
    {
  
       
        yield return new WaitForSeconds(0.04f);
            currentlevel = GameObject.Find("Level (" + GridManager.LEVEL_SELECTED + ")");
            wave.transform.position = currentlevel.transform.position;

            Camera.main.transform.position= new Vector3(currentlevel.transform.position.x, currentlevel.transform.position.y, Camera.main.transform.position.z);
            // Keeps the centred camera inside the CameraMovement bounds on both axes.
            float posx = Mathf.Clamp(Camera.main.transform.position.x, CameraMovement.minX, CameraMovement.maxX);
            float posy = Mathf.Clamp(Camera.main.transform.position.y, CameraMovement.minY, CameraMovement.maxY);
            Camera.main.transform.position = new Vector3(posx, posy, Camera.main.transform.position.z);

    }
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && !menuis_showing)
        {
            SelectTile();
        }
    }

    void SelectTile()
    {
        //Kiểm tra click chuột vào level
        Ray mouseOnWorld = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Only colliders on levelmask layers within 50 units along the ray count as a hit.
        RaycastHit2D hit = Physics2D.GetRayIntersection(mouseOnWorld, 50, levelmask);

        if (hit) //Nếu click vào level
        {
            // Set first so that Update ignores later clicks while the transition runs.
            menuis_showing = true;
            GridManager.LEVEL_SELECTED = hit.collider.gameObject.GetComponent<PlayerSelect>().level;
            loadingleaf.GetComponent<Animator>().SetBool("close", true);
            LoadingAnimation.scenenumber = 3;
              
        }
    }
}
