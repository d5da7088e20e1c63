/*
 * Animates one grid tile. It grows in when enabled during creation, slides to a given cell, or
 * falls along the waypoints in roadposition and ends with a squash-and-stretch bounce. Callers
 * fill roadposition and then call StartMoveZigZag, or they pass a cell to Move2 or MoveBack. World
 * targets are cell coordinates minus GridManager's Fixcenter offsets. Move2 and the fall bracket
 * their work with ReportTileMovement and ReportTileStopped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TileControl : MonoBehaviour {
	
	public GridManager GridManager;
	public List<Vector3> roadposition = new List<Vector3>();
	public GridManager.XY MyXY;
	
	/// <summary>
	/// Wait used for each pause entry in the path; Start sets it to 0.2 s.
	/// </summary>
	private float timemove;
	
	public Sprite _horizontal, _vertical, _explosive, _color, _nomal;
	/// <summary>
	/// World height above which a falling tile waits until it has dropped below before enabling its
	/// renderer.
	/// </summary>
	private float cantren;
	private Animator _animator;
	private float speedcross = 5.5f * Mathf.Sqrt (2); 
	private float currentSpeed;
	private float minSpeed = 2.4f;
	private float maxSpeed = 6.5f;
	private float canhai;
	private bool objectismoving;
	private bool isbound;
	public Transform child;

	// Use this for initialization
	void Start () {
		canhai = Mathf.Sqrt(2);
			
		currentSpeed = minSpeed;
		timemove = 0.2f;
	
			
		if (GridManager.createormix) {
				cantren = (GridManager.GridHeight-GridManager.Fixcenter_y);
		}
	}

	/// <summary>
	/// Runs on every enable, so a re-enabled tile gets back the normal sprite, a visible renderer
	/// and a disabled Animator.
	/// </summary>
	void OnEnable(){
		cantren = (GridManager.gridHeight-GridManager.Fixcenter_y);
		currentSpeed = minSpeed;
		GetComponentInChildren<SpriteRenderer>().sprite = _nomal;
		GetComponentInChildren<Renderer>().enabled = true;
		GetComponent<Animator>().enabled = false;

		if (GridManager.createormix) {
			StartCoroutine(CreateFruitAnimation());
		}
	}
	void OnDisable()
	{
		GetComponentInChildren<SpriteRenderer>().color = Color.white;
		child.localScale = new Vector3(1,1,1);
		roadposition.Clear();
	}

	/// <summary>
	/// Scale grows by 0.06 per frame from 0. The last value applied is 0.96, the next check sees
	/// 1.02 and ends the loop, and the scale is then set to exactly 1.
	/// </summary>
	IEnumerator CreateFruitAnimation()
	{
		bool scale = true;
		Vector3 currentScale = new Vector3(0,0,1);
		transform.localScale = new Vector3(0,0,1);
		Vector3 deltaScale = new Vector3(0.06f,0.06f,0);
		while(scale)
		{
			if(currentScale.x<1)
			{
				transform.localScale = currentScale;
				currentScale += deltaScale;
			}else
			{
				scale = false;
			}
			yield return null;
		}
		transform.localScale = new Vector3(1,1,1);
		yield return null;
	}


	IEnumerator IncreaseSpeed()
	{
		currentSpeed = minSpeed;
		while (objectismoving && currentSpeed < maxSpeed) {
			currentSpeed += Time.smoothDeltaTime * 5;
			timemove = 1/currentSpeed;
			yield return null;
		}
		yield return null;
	}

	IEnumerator ShowJewel()
	{
		while (transform.position.y >= cantren) {
			yield return null;
		}
		GetComponentInChildren<Renderer>().enabled=true;
		yield return null;
	}
	public void MoveBack(GridManager.XY xy){
		StartCoroutine(MovingBack(xy));
	}
	public void StartMoveZigZag()
	{
		StartCoroutine(MoveZigZag());
	}

	/// <summary>
	/// Slides at 6 units per second and snaps into place once within 0.05. Unlike Moving2, it sends
	/// no movement reports, but it clears is_move_down on arrival.
	/// </summary>
	IEnumerator MovingBack(GridManager.XY xy){
		
		Vector3 destination = new Vector3(xy.X-GridManager.Fixcenter_x, xy.Y-GridManager.Fixcenter_y, 0);
		bool moving = true;
		GameManager.is_move_down = true;
		while (moving) {
			transform.position = Vector3.MoveTowards(transform.position, destination, 6f*Time.deltaTime);
			
			if(Vector2.Distance(transform.position,destination)<=0.05f)
			{
				transform.position = destination;
				moving = false;
			}
			
			yield return null;
		}
		GameManager.is_move_down = false;
		MyXY = xy;	
		yield return null;
	}
	


	public void Move2(GridManager.XY xy)
	{
		StartCoroutine (Moving2 (xy));
	}

	IEnumerator Moving2(GridManager.XY xy){
		
		GridManager.ReportTileMovement();
		Vector3 destination = new Vector3(xy.X-GridManager.Fixcenter_x, xy.Y-GridManager.Fixcenter_y, 0);
		bool moving = true;
		GameManager.is_move_down = true;
		while (moving) {
			transform.position = Vector3.MoveTowards(transform.position, destination, 6f*Time.deltaTime);
			
			if(Vector2.Distance(transform.position,destination)<=0.05f)
			{
				transform.position = destination;
				moving = false;
			}
			
			yield return null;
		}
		MyXY = xy;	
		GridManager.ReportTileStopped();
		yield return null;
		
		
	}
	void setdefaultstate(){
		_animator.SetBool ("create", false);
		_animator.SetBool ("bound", false);
	}

	
	/// <summary>
	/// Walks roadposition in order: an entry with x above 99 is a delay, an entry with z below -90
	/// is a pause, and anything else is a point to fall to. Speed starts at minSpeed, grows by 0.19
	/// per frame up to 12, and is multiplied by 1.3 on steps that change x.
	/// </summary>
	IEnumerator MoveZigZag()
	{
		isbound = false;
		
		
		currentSpeed = minSpeed;
		objectismoving = true;
		GridManager.ReportTileMovement();

		if (transform.position.y >= cantren) {
			StartCoroutine (ShowJewel ());
		} else {
			GetComponentInChildren<Renderer>().enabled = true;
		}
		
		int index = 0;
		int end =0;
		// Finds the last real waypoint so trailing pauses are skipped: [A, B, pause, pause] gives
		// end 1, and an all-pause list leaves end at 0.
		for (int d=roadposition.Count-1;d >= 0; d--) {
			if(roadposition[d].z < -90)
			{
				continue;
			}else{
				end = d;
				break;
			}
		}
		
		
		
			Vector3 destination = new Vector3();
			if(roadposition.Count>0)
			{
			while (index <=end) {
				GameManager.is_move_down = true;
				if (roadposition[index].x > 99) {
					// Delay entries store 100 plus a count; for example, x = 102 waits 0.1 × 3 =
					// 0.3 s.
					int delay = Mathf.RoundToInt(roadposition[index].x-100);
					yield return new WaitForSeconds(0.1f*(1+delay));
					
					index++;
				}
				else if (roadposition[index].z < -90) {

					yield return new WaitForSeconds (timemove);
					index++;
				} else {
					if (roadposition [index].x != gameObject.transform.position.x) {
							destination = roadposition [index];
							
							bool moving = true;
							
							while (moving) {
								if(currentSpeed<12)
								{
									currentSpeed+=0.19f;
								}
								transform.position = Vector3.MoveTowards (transform.position, destination, currentSpeed * 1.3f * Time.deltaTime);
								
								// Only y is compared, so the step ends once the tile is less than
								// 0.01 above the target or anywhere below it.
								if (transform.position.y - destination.y < 0.01f) {
									moving = false;
									transform.position = destination;
								}
								
								yield return null;
							}
							
			
							index++;
						}else {
						destination = roadposition [index];
						
						bool moving = true;
						
						while (moving) {
							if(currentSpeed<12)
							{
								currentSpeed+=0.19f;
							}
							transform.position = Vector3.MoveTowards (transform.position, destination, currentSpeed * Time.deltaTime);
							
							if (transform.position.y - destination.y < 0.01f) {
								moving = false;
								transform.position = destination;
							}
							
							yield return null;
						}
						
						
						
							index++;
					
						}
				}
			}
			
		}
		
		objectismoving = false;
		// A single real waypoint also gives end 0, so isbound is what grants it the bounce; an
		// all-pause path gets none.
		if (end == 0 && roadposition.Count>0) {
				if(roadposition[0].z>=-90)
			{
				isbound = true;
			}
		}


		// Cleared before ReportTileStopped. Whenever it reads true during the bounce, the tile
		// snaps to its destination at full scale and the coroutine ends.
		GridManager.continuematched = false;
		roadposition.Clear();	
		GridManager.ReportTileStopped();
		if(GridManager.continuematched)
		{
			yield return null;
		}
		if (end>0 || isbound) {

			bool boundup = false;
			bool bounddown = true;
			// Drops 0.015 and shrinks the y scale by 0.013 per frame until 0.1 below the landing
			// point, then rises the same way. This takes 7 frames each way and bottoms out at a y
			// scale of about 0.909.
			float destinationbound = destination.y - 0.1f;

			while(bounddown){
				transform.position -= new Vector3(0,0.015f,0);	
				transform.localScale -= new Vector3 (0, 0.013f, 0);
				
				if( - destinationbound + transform.position.y < 0.01f){
					boundup = true;
					bounddown = false;
				}
				if(GridManager.continuematched)
				{
					transform.position = destination;
					transform.localScale = new Vector3(1,1,1);
					yield break;
					
				}
				yield return null;
			}
			
			
			while(boundup){
				transform.position += new Vector3(0,0.015f,0);	
				transform.localScale += new Vector3 (0, 0.013f, 0);

				
				if( - transform.position.y + destination.y < 0.01f){
					boundup = false;
				}
				if(GridManager.continuematched)
				{
					transform.position = destination;
					transform.localScale = new Vector3(1,1,1);
					yield break;
					
					
				}
				yield return null;
			}
			transform.localScale = new Vector3 (1, 1, 1);
			transform.position = destination;
		}
		yield return null;
		
		
	}
	
	
	
}
