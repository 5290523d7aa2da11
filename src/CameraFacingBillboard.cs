/*
 * Before each render, turns the object so it faces the camera drawing it and shares that camera's
 * up direction.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour {
	void OnWillRenderObject () {
         transform.LookAt(transform.position + Camera.current.transform.rotation * Vector3.back,
             Camera.current.transform.rotation * Vector3.up);

   }
}
