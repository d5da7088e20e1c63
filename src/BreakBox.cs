/*
 * A grid block that breaks after Rigid hits. Each assignment to Hit plays a sound. Below Rigid it
 * spawns particles and shows the next damaged sprite. At Rigid it sets its map cell to 1 and a new
 * Tile, decrements the level's wood counter and destroys itself.
 */
using UnityEngine;
using System.Xml.Serialization;

public class BreakBox : MonoBehaviour
{
    public int Rigid;//Độ cứng
    public Sprite[] BoxState;//Sprite theo độ cứng
    int hit;//Số lần đánh
    public GridManager grimanager;//GridManager
    public LevelManager levelmanager;
    public GridManager.XY myXY;

    public ParticleSystem ParticleBreak;//Hiệu ứng vỡ

    public int Hit//Biến counter
    {
        get { return hit; }
        set
        {
            hit = value;
            // The sound plays on every assignment, including values above Rigid, where nothing
            // else happens.
            SoundManager.PlaySound("rockbreak");
            if (hit < Rigid)
            {                
                Instantiate(ParticleBreak, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
                GetComponent<SpriteRenderer>().sprite = BoxState[(hit-1)];
            }
            else if(hit==Rigid)
            {                
                grimanager.MapLevel[myXY.X, myXY.Y] = 1;
                grimanager.Grid[myXY.X, myXY.Y] = new GridManager.Tile();
                Instantiate(ParticleBreak, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
                levelmanager.WoodBlockCountDown--;                
                Destroy(gameObject);
            }
        }
    }
	void Start ()
    {
        hit = 0;
	}
}
