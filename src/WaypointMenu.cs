/*
 * Rebuilds waypoints in the editor when ReBuildNow is ticked: it deletes this object's children,
 * then places Interval waypoints along each line, facing along the curve and raised above it,
 * listed in order on the WaypointContainer.
 */
using UnityEngine;

/// <summary>
/// Makes Update run in the editor, so ReBuildNow works like a one-shot button.
/// </summary>
[ExecuteInEditMode]
public class WaypointMenu : MonoBehaviour {

    public bool ReBuildNow;
    public GameObject WaypointPrefab;
    public MegaShapeLine[] Lines;
    public int Interval = 5;

    void Start()
    {
    
    }

    void Update()
    {
        if (ReBuildNow)
        {
            RebuildWaypoints();
            ReBuildNow = false;
        }
    }

    public Vector3 GetPathDirection( MegaShapeLine line, float alpha )
    {
        // Takes the chord between points 0.05 either side of alpha, clamped to 0..1; near the ends
        // the span shrinks to one side.
        float before = Mathf.Clamp01( alpha - 0.05f );
        float after = Mathf.Clamp01( alpha + 0.05f );
        Vector3 start = line.InterpCurve3D( 0, before );
        Vector3 end = line.InterpCurve3D( 0, after );
        return end - start;
    }
    
    public void SetRotationToCurve( Transform point, MegaShapeLine line, float alpha )
    {
        point.LookAt( point.position + line.transform.TransformDirection( GetPathDirection( line, alpha ) ) );
    }

    void RebuildWaypoints()
    {
        Debug.Log("Rebuilding waypoints");
        if (Lines.Length == 0)
        {
            return;
        }

        WaypointContainer wpContainer = GetComponent<WaypointContainer>();

        Debug.Log("Remove old waypoints");
        // Walks backwards because each destroy shifts the later child indices.
        for (int c = transform.childCount - 1; c >= 0; c--)
        {
            DestroyImmediate(transform.GetChild(c).gameObject);
        }
        wpContainer.waypoints.Clear();

        int id = 1;
        foreach (MegaShapeLine line in Lines )
        {
            float length = line.CalcLength();
            // Reduces to 1/(Interval+1): with Interval 5, alpha runs 0, 1/6, ... 4/6, so the last
            // stretch gets no waypoint.
            float increment = length / ( Interval + 1 ) / length;
            float alpha = 0f;
            for (int i = 0; i < Interval; i++)
            {
                alpha = i * increment;
                Vector3 position = line.InterpCurve3D(0, alpha);
                GameObject wp = (GameObject)Instantiate( WaypointPrefab );
                int seg = 0;
                Vector3 nearest = new Vector3(); 
                float t = 0f;
                line.FindNearestPoint( position, 10, out seg, out nearest, out t );
                wp.transform.position = position;
                SetRotationToCurve( wp.transform, line, t );
                // The sampled point is local to the line; it moves to world space, then rises 2
                // units along the waypoint's up.
                wp.transform.position = line.gameObject.transform.TransformPoint( position );
                position = wp.transform.position + wp.transform.up * 2f;
                wp.transform.position = position;
                wp.transform.parent = wpContainer.transform;
                wp.name = "Waypoint " + id;
                id++;
                wpContainer.waypoints.Add(wp.transform);
            }
        }        
    }
}
