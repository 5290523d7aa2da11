/*
 * Sets up a networked car by ownership when it spawns. The local player's own car is registered
 * and takes user input with controls disabled at first. Remote copies get a Remote suffix and no
 * input, and only the host registers them.
 */
using UnityEngine;

public class NetworkCarSpawn : MonoBehaviour {

	void Awake () {
		Debug.Log("Register car: " + gameObject.name);
		if(TNManager.isThisMyObject) {
			Singleton<GameMaster>.Instance.RegisterCarToPlayer(gameObject);
			gameObject.GetComponent<ArcadeCarController>().SetEnableUserInput(true);
			gameObject.GetComponent<ArcadeCarController>().ControlsEnabled = false;
		} else {
			gameObject.name = gameObject.name + "Remote";
			gameObject.GetComponent<ArcadeCarController>().SetEnableUserInput(false);
			if(TNManager.isHosting) {
				Singleton<GameMaster>.Instance.RegisterCarToPlayer(gameObject);
			}
		}
	}
	
}
