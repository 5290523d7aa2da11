// Stand-in for the DrawArrow gizmo helper: plain, the arrow's shaft as a gizmo ray.
using UnityEngine;

public static class DrawArrow {
	public static void ForGizmo(Vector3 pos, Vector3 direction, Color color, float arrowHeadLength, float arrowHeadAngle) {
		Gizmos.color = color;
		Gizmos.DrawRay(pos, direction);
	}
}
