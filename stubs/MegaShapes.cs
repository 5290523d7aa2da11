// Stand-in for MegaShapes: a line through its points, measured and sampled by length.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MegaShapeLine : MonoBehaviour {
	public List<Vector3> points = new List<Vector3>();

	public float CalcLength() => points.Zip(points.Skip(1), (a, b) => (b - a).magnitude).Sum();

	// The local point at alpha (0..1) of the line's length.
	public Vector3 InterpCurve3D(int curve, float alpha) {
		float left = Mathf.Clamp01(alpha) * CalcLength();
		for (int i = 1; i < points.Count; i++) {
			float seg = (points[i] - points[i - 1]).magnitude;
			if (left <= seg && seg > 0) return points[i - 1] + (points[i] - points[i - 1]) * (left / seg);
			left -= seg;
		}
		return points[points.Count - 1];
	}

	// The nearest point of the line to p: its segment, the point and its alpha.
	public void FindNearestPoint(Vector3 p, int iterations, out int seg, out Vector3 nearest, out float alpha) {
		seg = 0;
		nearest = points[0];
		alpha = 0;
		float best = float.MaxValue, along = 0, length = CalcLength();
		for (int i = 1; i < points.Count; i++) {
			var d = points[i] - points[i - 1];
			float segLength = d.magnitude;
			float t = segLength > 0 ? Mathf.Clamp01(Vector3.Dot(p - points[i - 1], d) / (segLength * segLength)) : 0;
			var q = points[i - 1] + d * t;
			if ((q - p).magnitude < best) {
				best = (q - p).magnitude;
				seg = i - 1;
				nearest = q;
				alpha = length > 0 ? (along + t * segLength) / length : 0;
			}
			along += segLength;
		}
	}
}
