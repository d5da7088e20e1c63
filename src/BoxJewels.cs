/*
 * A grid box that breaks after several hits. Each assignment to Hit below Rigid plays a sound,
 * spawns particles and shows a more damaged sprite. Reaching Rigid frees the grid cell, decrements
 * the level's box counter and destroys the box. Start shows the type sprite on a child.
 */
using UnityEngine;
using System.Xml.Serialization;


public class BoxJewels : MonoBehaviour
{
    public int Rigid;//Độ cứng
    public int BoxJewelType;
    public Sprite[] BoxJewelsState;//Sprite theo độ cứng
    public Sprite[] BoxJewelsTypeSprite;//Sprite theo Loại box
    int hit;//Số lần đánh
    public GridManager grimanager;//GridManager
    public LevelManager levelmanager;
    public int myX;
    public int myY;

    public ParticleSystem ParticleBreak;//Hiệu ứng vỡ
    public GameObject objectchidren;

    public int Hit//Biến counter
    {
        get { return hit; }
        set
        {
            hit = value;
            if (hit < Rigid)
            {
                SoundManager.PlaySound("chainbreak");
                Instantiate(ParticleBreak, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
                // The sprite index is hit-1, so BoxJewelsState needs Rigid-1 entries; for example,
                // Rigid 3 uses entries 0 and 1.
                GetComponent<SpriteRenderer>().sprite = BoxJewelsState[(hit-1)];
            }
            else if(hit==Rigid)
            {
                SoundManager.PlaySound("woodbreak");
                grimanager.MapLevel[myX,myY] = 1;
                grimanager.Grid[myX, myY] = new GridManager.Tile();
                Instantiate(ParticleBreak, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
                levelmanager.BoxJewelCountdown--;                
                Destroy(gameObject);
            }
        }
    }
	void Start ()
    {
        hit = 0;
        objectchidren.GetComponent<SpriteRenderer>().sprite = BoxJewelsTypeSprite[BoxJewelType];
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
