/*
 * Records a target car's local pose, velocity and inputs into a fixed-size buffer each physics
 * step, and shows an on-screen panel to start and stop recording and to scrub a ghost car through
 * the stored poses. Recording stops by itself once maxRecordLength samples are stored. The Record
 * button clears the buffer and resets the counters, and once recording stops the slider range
 * follows the stored count.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Recorder : MonoBehaviour {
	public ArcadeCarController target;
	public int maxRecordLength = 1000;
	
	public GameObject ghostCar;
	
	/// <summary>
	/// One sample per physics step; accel and steer are the controller's input values at that step.
	/// </summary>
	struct RecordPoint {
		public Vector3 pos;
		public Quaternion rot;
		public Vector3 vel;
		public float accel;
		public float steer;
	}
	private RecordPoint[] recordHistory;
	
	/// <summary>
	/// index counts the samples written and len the samples stored, with len capped at
	/// maxRecordLength.
	/// </summary>
	int index;
	int len;
	bool recording;     
	
	bool showRecorder;
	
	// Use this for initialization
	void Start () {
		recordHistory = new RecordPoint[maxRecordLength];
	}

    float sliderIndex;
	
	float sliderMax;

	// Update is called once per frame
	void Update () {
	
	}
	
    void FixedUpdate() {
          if(recording && target != null) {
			Add(target.gameObject, target.accel, target.steering);
			
			// Keeps the scrub slider on the newest sample while recording.
			sliderIndex = index;
			
          }
    }
	
	void ClearRecord() {
		for(int i = 0; i < maxRecordLength; ++i) {
			recordHistory[i].pos = new Vector3();
			recordHistory[i].rot = new Quaternion();
			recordHistory[i].vel = new Vector3();
			recordHistory[i].accel = 0;
			recordHistory[i].steer = 0;
		}
	}
	
	void Add(GameObject g, float accel, float steer) {
		// With 1000 slots, the 1000th sample fills slot 999 and brings len to 1000, which clears
		// recording, so the next physics step adds nothing.
		int i = index % maxRecordLength;
		recordHistory[i].pos = g.transform.localPosition;
		recordHistory[i].rot = g.transform.localRotation;
		recordHistory[i].vel = g.rigidbody.velocity;
		recordHistory[i].accel = accel;
		recordHistory[i].steer = steer;
		++index;
		if(len < maxRecordLength) {
			++len;
		}
		
		// Stop after reaching the length
		if(len >= maxRecordLength) {
			recording = false;
		}
	}
  
  void OnGUI() {
        // top is the height the recorder panel takes, so the toggle button sits just below the
        // panel when it is shown.
        int top = 0;

        if (showRecorder)
        {
                top = 50;

                GUILayout.BeginArea(new Rect(0, 0, Screen.width, top));

                // Control Buttons
                GUILayout.BeginHorizontal();
                GUIControlButtons();
                GUILayout.EndHorizontal();

                // Controls for position
                GUILayout.BeginHorizontal();
                GUIControlPosition();
                GUILayout.EndHorizontal();

                GUILayout.EndArea();
        }

        GUILayout.BeginArea(new Rect(0, top, 100, 50));

        // Control Buttons
        if (GUILayout.Button("Show recorder"))
                showRecorder = !showRecorder;


        GUILayout.EndArea();




    }

    void GUIControlPosition() {
		// The slider spans 0..sliderMax; moving it snaps the ghost to that sample, clamped to the
		// stored range, e.g. 250.7 shows sample 250.
		float moved = GUI.HorizontalSlider(new Rect(0, 25, 100, 30), sliderIndex, 0, sliderMax);
		if(moved != sliderIndex && len > 0) {
			int i = Mathf.Clamp((int)moved, 0, len - 1);
			ghostCar.transform.localPosition = recordHistory[i].pos;
			ghostCar.transform.localRotation = recordHistory[i].rot;
		}
		sliderIndex = moved;
    }
  
    void GUIControlButtons() {
            if (recording)
            {
                    if (GUILayout.Button("Stop", GUILayout.Width(60)))
                    {
                            recording = false;
                            // After stopping, the slider range covers only the stored samples.
                            sliderMax = len;
                    }
            }
            else
            {
                    if (GUILayout.Button("Record", GUILayout.Width(60)))
                    {
                            // Starting a new recording wipes every slot and counter, and the
                            // slider range is the full buffer while recording runs.
                            ClearRecord();
                            recording = true;
                            index = 0;
                            len = 0;
                            sliderMax = maxRecordLength;
                    }
            }
        
    }
 
}
