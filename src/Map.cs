using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One stage's layout as the scene holds it. uBaseGravity is the ball's gravity scale; positive
/// pulls down.
/// </summary>
public class Map : MonoBehaviour
{
	public int uStageNo;
	public SpriteRenderer uImage;
	public ActionManager uActionManager;
	public Transform uBallPosition;
	public Transform uGoalPosition;
	public List<Transform> uStarPositions;
	public float uBaseGravity = 1f;
}
