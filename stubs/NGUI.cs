// Stand-in for NGUI: widgets that hold their values, a grid that lays out rows, tweens that advance with the frames.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
	public float alpha { get => color.a; set => color.a = value; }
}

public class UISprite : UIWidget { }

public class UILabel : UIWidget {
	public string text = "";
}

public class UIInput : MonoBehaviour {
	public string text = "";
}

public class UIPanel : MonoBehaviour { }

public class UIButton : MonoBehaviour { }

public class UICheckbox : MonoBehaviour {
	public bool isChecked;
}

public class UISlider : MonoBehaviour {
	public float sliderValue;
}

public class UIPopupList : MonoBehaviour {
	public List<string> items = new List<string>();
	public string selection;
}

// Lays its children out in one column, a cell apart.
public class UIGrid : MonoBehaviour {
	public float cellHeight = 50;

	public void Reposition() {
		for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).localPosition = new Vector3(0, -i * cellHeight, 0);
	}
}

// Fades the widget on its object from one alpha to another.
public class TweenAlpha : MonoBehaviour {
	public float from = 0, to = 1, duration = 1;
	float factor;
	bool playing, forward = true;

	public void Reset() => factor = 0;
	public void Play(bool forward) => (this.forward, playing) = (forward, true);

	void Update() {
		if (!playing) return;
		factor = Mathf.Clamp01(factor + Time.deltaTime / duration);
		playing = factor < 1;
		GetComponent<UIWidget>().alpha = Mathf.Lerp(from, to, forward ? factor : 1 - factor);
	}
}

// Turns its object to a rotation over a duration.
public class TweenRotation : MonoBehaviour {
	public Quaternion from, to;
	public float duration;
	float factor;

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot) {
		var tween = go.GetComponent<TweenRotation>() ?? go.AddComponent<TweenRotation>();
		tween.from = go.transform.localRotation;
		tween.to = rot;
		tween.duration = duration;
		tween.factor = 0;
		return tween;
	}

	void Update() {
		factor = Mathf.Clamp01(factor + Time.deltaTime / duration);
		transform.localRotation = Quaternion.Slerp(from, to, factor);
	}
}

public static class NGUITools {
	public static void SetActive(GameObject go, bool state) => go.SetActive(state);
	public static void Destroy(Object obj) => Object.Destroy(obj);

	public static GameObject AddChild(GameObject parent, GameObject prefab) {
		var go = (GameObject)Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.layer = parent.layer;
		return go;
	}

	public static void Broadcast(string funcName, object param = null) {
		foreach (var go in Engine.objects.ToArray())
			if (go.activeInHierarchy) go.SendMessage(funcName, param, SendMessageOptions.DontRequireReceiver);
	}
}
