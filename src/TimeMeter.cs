/*
 * Shows the time elapsed since startTime on a label while running is true, and clears the label
 * otherwise.
 */
using UnityEngine;

public class TimeMeter : MonoBehaviour {
		
		public UILabel TimeMeterGraphics;
		
		private ArcadeCar mainCar;
		
		public float startTime;
		public bool running;
	// Use this for initialization
	void Start () {
		mainCar = gameObject.GetComponent<ArcadeCar>();
	}
	
	
	string GetTimeString(float time)
	{
		   

	  // Splits seconds into minutes, seconds and hundredths; e.g. 125.5 gives 2, 5 and 50, shown
	  // as 02:05:50.
	  int totalSeconds = Mathf.FloorToInt(time);
	  int minutes = totalSeconds / 60;
	  int seconds = totalSeconds % 60;
	  int hundredths = Mathf.FloorToInt(Mathf.Abs(time - (minutes * 60) - seconds) * 100);

	  return string.Format("{0:00}:{1:00}:{2:00}", minutes, seconds, hundredths);
}
	
	// Update is called once per frame
	void Update () {
		if(running)
					TimeMeterGraphics.text = GetTimeString(Time.time - startTime);
		else
			TimeMeterGraphics.text = string.Empty;
	}
	
	public void RestartTimer()
	{
		// Resets only the reference time; running is left unchanged.
		startTime = Time.time;
	}
}
