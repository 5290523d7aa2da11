/*
 * While Enabled and the car's effectHugRoad flag are both set, casts a ray down each physics step,
 * pulls the rigidbody toward the surface it hits and eases the rotation to match that surface.
 */
using UnityEngine;

public class GroundHugger : MonoBehaviour {
	private ArcadeCar car;
	
	public Quaternion toRotation;
	
	public Vector3 targetNormal;
	public bool Enabled = true;
	public float power = 5.0F;
	public float springStrength = 10.0f;
	
	// Use this for initialization
	void Start () {
		car = gameObject.GetComponent<ArcadeCar>();
		targetNormal = transform.up;
	}
	
	
	void FixedUpdate () {
		if(Enabled  && car.effectHugRoad)
		{
			RaycastHit hit;
			
			
			var thePower = power;
			
			if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.down), out hit, 400, 256))
			{
				if(hit.distance > 5)
					thePower = power * 10;
				
				// The pull falls off with distance: at 2 units it equals power, at 4 units
				// power/2, and past 5 units power is tenfold, so at 10 units it is 10*power/5 =
				// 2*power.
				rigidbody.AddForce(-hit.normal * (thePower / ( hit.distance /2)), ForceMode.Acceleration);
				
				
				Debug.DrawRay(hit.point, hit.normal * 3, Color.blue);
				
				float springAmount = Mathf.Clamp01(Time.deltaTime * springStrength);
				Vector3 fwd = transform.forward;
        		// Removing the normal's share of forward leaves a heading that lies in the surface
        		// plane, which LookRotation pairs with the normal.
        		Vector3 flatFwd = fwd - (Vector3.Dot(fwd, hit.normal) * hit.normal);
        		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(flatFwd, hit.normal),springAmount);
			}
		}
	}
}
