using UnityEngine;

public class ArcadeCarController : MonoBehaviour {
	public bool ControlsEnabled = true;
	public bool PlayerTwo;
	public float accel;
	public float steering;
	
	bool userInput = true;
	
	public void SetEnableUserInput(bool enable)
	{
		userInput = enable;
	}
	
	void Update () {
		if(userInput && ControlsEnabled)
		{
			string player = PlayerTwo ? " 2" : "";
			accel = cInput.GetAxis("Accelerating" + player);
			steering = cInput.GetAxis("Steering" + player);
		}
	}
}
