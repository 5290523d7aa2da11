/*
 * Draws a red editor arrow 2.5 units along this object's forward axis.
 */
using UnityEngine;

public class ForcePoint : MonoBehaviour {

	void OnDrawGizmos () {
		DrawArrow.ForGizmo(transform.position,transform.forward * 2.5f, Color.red, 1.0f, 20);
	}

}
