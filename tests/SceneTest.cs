using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty scene.
public class SceneTest {
	public SceneTest() {
		Engine.Reset();
	}

	protected static T Add<T>(string name = "Object") where T : Component {
		return new GameObject(name).AddComponent<T>();
	}

	protected static string Log(Action act) {
		var console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try { act(); } finally { Console.SetOut(console); }
		return log.ToString();
	}

	protected static void Near(Vector3 expected, Vector3 actual) {
		Assert.True((expected - actual).magnitude < 0.001f, actual.ToString());
	}
}
