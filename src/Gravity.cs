using UnityEngine;

/// <summary>
/// The gravity arrow: down at 0 degrees, up at 180 about z.
/// </summary>
public class Gravity : MonoBehaviour
{
	public void showGravity(UpDown tUpDown)
	{
		transform.localEulerAngles = new Vector3(0f, 0f, tUpDown == UpDown.Up ? 180f : 0f);
	}
}
