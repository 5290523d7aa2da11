/*
 * Shows and rebinds one cInput action, Key, in either its primary or its secondary slot. While
 * cInput is scanning, the click delay keeps moving 0.15 seconds ahead, so a press is ignored until
 * shortly after scanning ends.
 */
using UnityEngine;

public class InputChange : MonoBehaviour {
	public string CurrentKey;
	public bool Primary;
	float _clickDelay = 0;
	public UILabel inputLabel;
	
	public string Key = "Accelerate";
	/// <summary>
	/// Slot number passed to cInput: 1 for primary, 2 when Primary is false.
	/// </summary>
	int input = 1;
	
	// Use this for initialization
	void Start () {
		if(!Primary)
		{
			input = 2;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if(cInput.scanning) {
			_clickDelay = Time.realtimeSinceStartup + 0.15f;
		}
	
		inputLabel.text = cInput.GetText(Key, input);
	}
	
	public void InputUpdated()
	{
	}
	
	public void OnButton()
	{
		if(Time.realtimeSinceStartup > _clickDelay)
			cInput.ChangeKey(Key, input);
	}
}
