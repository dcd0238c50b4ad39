using UnityEngine;
using Sirenix.OdinInspector;

/// <summary>
/// ExecuteInEditMode makes Awake run in the editor too, so points gets filled and the gizmos draw
/// outside play mode.
/// </summary>
[ExecuteInEditMode]
public class ExpulsionPointManager : MonoBehaviorSingleton<ExpulsionPointManager>
{
	public ExpulsionPoint[] points;

	private void Awake()
	{
		base.Awake();
		// Hierarchy order sets the array order, which decides both the drawn path and which point
		// wins a tie.
		points = GetComponentsInChildren<ExpulsionPoint>();
	}
	private void OnDrawGizmos() {
		if (points == null) {
			return;
		}
		Gizmos.color = Color.blue;
		for (int i = 0; i < points.Length; i++) {
			Gizmos.DrawCube(points[i].transform.position, Vector3.one);
			if (i == 0) {
				// The path's first segment always starts at world (0, 1, 0).
				Gizmos.DrawLine(new Vector3(0, 1, 0), points[i].transform.position);
			}
			else {
				Gizmos.DrawLine(points[i - 1].transform.position, points[i].transform.position);
			}
		}
	}

	/// <summary>
	/// Only XZ distance counts, so height is ignored; the strict less-than keeps the earliest point
	/// on ties.
	/// </summary>
	public Vector3 GetClosestPoint(Vector3 pos) {
		if (points == null) {
			return Vector3.zero;
		}
		int closestIndex = 0;
		float closestDist = Vector3Ex.DistanceXZ(pos, points[0].transform.position);
		for (int i = 1; i < points.Length; i++) {
			if (Vector3Ex.DistanceXZ(pos, points[i].transform.position) < closestDist) {
				closestIndex = i;
				closestDist = Vector3Ex.DistanceXZ(pos, points[i].transform.position);
			}
		}
		return points[closestIndex].transform.position;
	}
}
