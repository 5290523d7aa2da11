/*
 * Plays the attached particle system when a layer-8 collider not tagged DirtTrack enters this
 * trigger.
 */
using UnityEngine;

public class GroundSparksEffect : MonoBehaviour {

	private ParticleSystem sparks;
	// Use this for initialization
	void Start () {
        // Cached once here for OnTriggerEnter to use.
        sparks = GetComponent<ParticleSystem>();
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.layer == 8 && col.tag != "DirtTrack")
        {
            sparks.Play();
        }
    }
}
