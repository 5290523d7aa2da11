using UnityEngine;
using System.Collections.Generic;

public class WaypointContainer : MonoBehaviour {
	public List<Transform> waypoints = new List<Transform>();
}
