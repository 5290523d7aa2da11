/*
 * Marks a box trigger volume, drawn as a magenta wire box in the editor, whose enter and exit
 * handlers react only to colliders tagged MainCamera.
 */
using UnityEngine;

public class ImageEffectVolume : MonoBehaviour {
	
	public PostEffectsBase Effect;
		// Use this for initialization
		void Start () {
			
		}
		
        void OnTriggerEnter(Collider other) 
		{
			if(!other.CompareTag("MainCamera"))
				return;
			
        }

        void OnTriggerExit(Collider other) 
		{
			if(!other.CompareTag("MainCamera"))
				return;
        }
		
		void OnDrawGizmos () 
		{
          Gizmos.color = Color.magenta;
          // Requires the attached collider to be a BoxCollider, or the cast throws.
          BoxCollider col = (BoxCollider) collider;
          Gizmos.DrawWireCube(col.bounds.center, col.bounds.size);
		}
}
