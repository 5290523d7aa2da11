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
	
	
	string GetTimeString(float fastestLap)
	{
		   

	  int fastestLapSecondsOverflow = Mathf.FloorToInt(fastestLap);
	  int fastestLapMinutes = fastestLapSecondsOverflow / 60;
	  int fastestLapSeconds = fastestLapSecondsOverflow % 60;
	  float fastestLapMilliseconds = Mathf.FloorToInt(Mathf.Abs(fastestLap - (fastestLapMinutes * 60) - fastestLapSeconds) * 100);

	  return string.Format("{0:00}:{1:00}:{2:00}", fastestLapMinutes, fastestLapSeconds, fastestLapMilliseconds);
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
		startTime = Time.time;
	}
}
