using UnityEngine;

/// <summary>
/// Colours the two trails of a combo effect: the first pair goes on the first trail and the
/// second pair on the second.
/// </summary>
public class SetColorTrailRenderer : MonoBehaviour {
	public Color startcolor1;
	public Color endcolor1;
	public Color startcolor2;
	public Color endcolor2;

	public void SetColorTrail()
	{
		TrailRenderer[] trails = GetComponentsInChildren<TrailRenderer>(true);
		if (trails.Length > 0)
		{
			trails[0].startColor = startcolor1;
			trails[0].endColor = endcolor1;
		}
		if (trails.Length > 1)
		{
			trails[1].startColor = startcolor2;
			trails[1].endColor = endcolor2;
		}
	}
}
