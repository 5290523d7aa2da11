/*
 * Turns dirt particle emission on or off from the ground tag the car reports. IsDirtRunning acts
 * as a guard, so the emitters are only touched when the state actually changes.
 */
using UnityEngine;

public class CarParticleFXLauncher : MonoBehaviour {
	
	public ParticleSystem[] OnDirt;
	public bool IsDirtRunning;
	
	private string currentGroundTag = string.Empty;
	
	// Use this for initialization
	void Start () {
		StopDirtParticles();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Only the DirtTrack tag starts dirt; any other tag, including an empty one, stops it.
	/// </summary>
	public void GroundTag(string tag)
	{
		switch(tag)
		{
			case "DirtTrack":
				StartDirtParticles();
			break;
			
			default:
				StopDirtParticles();
			break;
		}
		
		currentGroundTag = tag;
	}
	
	public void NotOnGround()
	{
		StopDirtParticles();
		currentGroundTag = string.Empty;
	}

	void StartDirtParticles()
		{
			if(IsDirtRunning)
				return;
			
			foreach(var system in OnDirt)
			{
				system.emissionRate = 2;
			}
			IsDirtRunning = true;
		}

		void StopDirtParticles()
		{
			if(!IsDirtRunning)
				return;
			
			foreach(var system in OnDirt)
			{
				system.emissionRate = 0;
			}
			IsDirtRunning = false;
		}
}
