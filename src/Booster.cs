/*
 * Gives any collider tagged Player that enters this trigger boosterAmount of energy, through the
 * ArcadeCar on that collider.
 */
using UnityEngine;

public class Booster : MonoBehaviour {

	public float boosterAmount;
	
	public void OnTriggerEnter (Collider col) {
	 if(col.tag == "Player")
	 {
	 	col.GetComponent<ArcadeCar>().addEnergy(boosterAmount);
	 }
	}
}
