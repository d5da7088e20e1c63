/*
 * Holds one rotatable puzzle tile: its grid position and its rotation in quarter turns,
 * RotateValue 0 to 3. PuzzleRotate animates a 90 degree turn and reports its start and end to the
 * GridManager in _grimanager, which must be assigned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PuzzleData : MonoBehaviour {
    public GameObject puzzlegameobject;
    public GameObject pingameobject;
    public int RotateValue;
    public bool isblock;
    public bool isrotating;
    public int x;
    public int y;
    public GridManager _grimanager;
    /// <summary>
    /// Sets the starting rotation to 90 * startrotate degrees; for example, 2 gives 180.
    /// </summary>
    public PuzzleData(GameObject puzzleobject, int X, int Y, int startrotate)
    {
        puzzlegameobject = puzzleobject;
        x = X;
        y = Y;
        RotateValue = startrotate;
        isblock = false;
        isrotating = false;
        puzzlegameobject.transform.rotation = Quaternion.Euler(0, 0, 90 * startrotate);
    }

    // Use this for initialization
    void Start () {
		
	}
	
    public void PuzzleRotate()
    {
        StartCoroutine(TheatRotatePuzzle());
    }

    IEnumerator TheatRotatePuzzle()
    {
        _grimanager.ReportPuzzleStartRotate();

        float totalanglerotated = 0f;
        // Turns 5 degrees per frame for 18 frames, so the turn's duration depends on frame rate,
        // then snaps to an exact angle. For example, RotateValue 2 targets 270 and becomes 3,
        // while RotateValue 3 snaps to 0 and wraps to 0.
        float rotate_target = (RotateValue + 1) * 90;
        while (totalanglerotated < 90f)
        {
            totalanglerotated += 5f;
            transform.Rotate(0f, 0f, 5f);
            yield return null;
        }
        if (RotateValue == 3)
        {
            transform.rotation = Quaternion.Euler(0f, 0f, 0f);
            RotateValue = 0;
        }
        else
        {
            transform.rotation = Quaternion.Euler(0f, 0f, rotate_target);
            RotateValue += 1;
        }

        // isrotating is cleared before GridManager is told the rotation has stopped.
        isrotating = false;
        _grimanager.ReportPuzzleStoptRotate();
        yield return null;
    }
}
