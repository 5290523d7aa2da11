// Stand-in for iTween: ValueTo sends the tweened value each frame, then its completion message.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	Hashtable args;
	float elapsed;

	public static Hashtable Hash(params object[] args) {
		var table = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void ValueTo(GameObject target, Hashtable args) {
		target.AddComponent<iTween>().args = args;
	}

	void Update() {
		elapsed += Time.deltaTime;
		float time = System.Convert.ToSingle(args["time"]);
		float t = time > 0 ? Mathf.Clamp01(elapsed / time) : 1;
		SendMessage((string)args["onupdate"], Mathf.Lerp(System.Convert.ToSingle(args["from"]), System.Convert.ToSingle(args["to"]), t));
		if (t < 1) return;
		Destroy(this);
		if (args.ContainsKey("oncomplete")) SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
	}
}
