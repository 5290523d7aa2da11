/*
 * Downloads a remote text file on start and logs when its text lacks the check string.
 */
using UnityEngine;
using System.Collections;

public class ProtoCheck : MonoBehaviour {
	public string check = "100";
    IEnumerator Start() {
		WWW w = new WWW("http://proto-check.example/check.txt");
		yield return w;
		if(w.text.Contains(check) == false) {
			Debug.Log("Not valid proto: " + w.text + " " +check);
		}
	}
    void Update() {
    }
}
