/*
 * A trigger box that turns on a Player car's effectHugRoad flag while the car is inside, so its
 * GroundHugger applies the pull, and turns it off on exit; the editor draws the box in translucent
 * red.
 */
using UnityEngine;

public class TriggerGroundHugger : MonoBehaviour {
	
	
		// Use this for initialization
		void Start () {
			
		}
		
		// Update is called once per frame
		void Update () {
			
		}

        public void OnTriggerEnter (Collider col) 
		{
			if(col.tag == "Player")
			 {
			 	col.GetComponent<ArcadeCar>().effectHugRoad = true;
			 }
		}
		
		public void OnTriggerExit (Collider col) 
		{
			if(col.tag == "Player")
			 {
			 	col.GetComponent<ArcadeCar>().effectHugRoad = false;
			 }
		}
		
		void OnDrawGizmos () 
		{
          Gizmos.color = new Color(1, 0, 0, 0.5F);
          BoxCollider col = (BoxCollider) collider;
          Gizmos.DrawWireCube(col.bounds.center, col.bounds.size);
		}
}
