// Stand-in for cInput: actions bound to two keys, axes of two actions, rebinding to the next key pressed.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class cInput : MonoBehaviour {
	static Dictionary<string, string[]> keys = new Dictionary<string, string[]>();
	static Dictionary<string, string[]> axes = new Dictionary<string, string[]>();
	static string scanAction;
	static int scanInput;
	public static bool scanning;

	// Its object rebinds in its Update.
	public static void Init() => new GameObject("cInput").AddComponent<cInput>();

	public static void SetKey(string action, string primary, string secondary = "None") => keys[action] = new[] { primary, secondary };
	public static void SetAxis(string axis, string negative, string positive) => axes[axis] = new[] { negative, positive };

	public static void ResetInputs() {
		keys.Clear();
		axes.Clear();
	}

	public static string GetText(string action, int input) => keys.TryGetValue(action, out var k) ? k[input - 1] : "None";
	public static float GetAxis(string axis) => Held(axes[axis][1]) - Held(axes[axis][0]);
	static float Held(string action) => keys[action].Any(Input.GetKey) ? 1 : 0;

	public static void ChangeKey(string action, int input) {
		scanAction = action;
		scanInput = input;
		scanning = true;
	}

	void Update() {
		if (!scanning || Engine.keys.Count == 0) return;
		keys[scanAction][scanInput - 1] = Engine.keys.First();
		scanning = false;
	}
}
