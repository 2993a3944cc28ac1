using BrateLin;
using UnityEngine;

/// <summary>
/// One segment of a drawn stroke: placed at its start, turned toward its end and stretched to the
/// distance.
/// </summary>
public class LineLength : MonoBehaviour
{
	public void setStart(Vector3 tStart)
	{
		// A pooled segment comes back inactive.
		gameObject.SetActive(true);
		transform.localPosition = tStart;
		transform.localEulerAngles = Vector3.zero;
		transform.localScale = new Vector3(0f, 1f, 1f);
	}

	public void setEnd(Vector3 tEnd)
	{
		transform.localEulerAngles = new Vector3(0f, 0f, MathUtil.getAngleDeg(transform.localPosition, tEnd));
		transform.localScale = new Vector3(MathUtil.getDistance(transform.localPosition, tEnd), 1f, 1f);
	}
}
