/*
 * Applies the inspector-set sorting layer name and order to this object's TrailRenderer once, at
 * Start.
 */
using UnityEngine;

public class SortingLayerTrailRenderer : MonoBehaviour {

	public string layername;
	public int sortingorder;
	private TrailRenderer trail;
	void Start () {
		trail = GetComponent<TrailRenderer>();
		trail.sortingLayerName = layername;
		trail.sortingOrder = sortingorder;
	}


}
