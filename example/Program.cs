using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The start: does the engine's part for the main menu scene. Each line of standard input is a click or a key press.
public static class Program {
	const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	public static void Main(string[] args) {
		var server = new ApiServer(args.Length > 0 ? args[0] : "example/results.txt", 8090);
		var menu = MenuScene.Build();
		Console.WriteLine("The menu takes: " + string.Join(", ", typeof(MainMenuEvents).GetMethods(Methods)
			.Where(m => m.ReturnType == typeof(void) && m.Name != "Start")
			.Select(m => m.Name + string.Concat(m.GetParameters().Select(p => " " + p.ParameterType.Name)))));
		Console.WriteLine("Also: key NAME, bind NAME, row N, set FIELD VALUE, quit");
		Engine.Frame(5);
		Show(menu);

		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null && line != "quit") {
			var words = line.Trim().Split(' ', 2);
			var arg = words.Length > 1 ? words[1] : null;
			if (words[0] == "key") Engine.keys.Add(arg);
			else if (words[0] == "bind") Find(arg).SendMessage("OnButton");
			else if (words[0] == "row") {
				var row = menu.ServerGrid.transform.GetChild(int.Parse(arg) - 1).gameObject;
				row.SendMessage("OnSelect", row);
			} else if (words[0] == "set") {
				var pair = arg.Split(' ', 2);
				Set(typeof(MainMenuEvents).GetField(pair[0]).GetValue(menu), pair[1]);
			} else {
				var parameters = typeof(MainMenuEvents).GetMethod(words[0], Methods)?.GetParameters();
				object value = parameters == null || parameters.Length == 0 ? null : parameters[0].ParameterType == typeof(GameObject) ? Find(arg) : Convert.ChangeType(arg, parameters[0].ParameterType, CultureInfo.InvariantCulture);
				menu.SendMessage(words[0], value);
			}
			Engine.Frame(60);
			Show(menu);
		}
		server.Stop();
	}

	static GameObject Find(string name) {
		return Engine.objects.First(g => g.name == name);
	}

	static void Set(object widget, string value) {
		if (widget is UIInput input) input.text = value;
		if (widget is UICheckbox box) box.isChecked = bool.Parse(value);
		if (widget is UISlider slider) slider.sliderValue = float.Parse(value, CultureInfo.InvariantCulture);
		if (widget is UIPopupList list) list.selection = value;
	}

	// What the screen would show.
	static void Show(MainMenuEvents menu) {
		Console.WriteLine("-- Panels: " + string.Join(", ", Engine.Live<UIPanel>().Select(p => p.gameObject.name)));
		foreach (var label in Engine.Live<UILabel>().Where(l => l.text != "" && l.alpha > 0))
			Console.WriteLine("   " + label.gameObject.name + ": " + label.text.Replace("\n", " | "));
		foreach (var list in Engine.Live<UIPopupList>().Where(l => l.items.Count > 0))
			Console.WriteLine("   " + list.gameObject.name + ": " + list.selection + " of " + string.Join(", ", list.items));
		var master = GameMaster.Instance;
		Console.WriteLine("   Profile: " + master.PlayerName + " #" + master.uniqueID + " | Screen: " + Screen.width + "X" + Screen.height + (Screen.fullScreen ? " full screen" : "")
			+ " | Quality: " + QualitySettings.names[QualitySettings.GetQualityLevel()] + " | Music: " + master.musicVol + " | Sound: " + AudioListener.volume
			+ " | Car paint: " + string.Join(" / ", menu.PlayerCars.Select(car => MenuScene.Paint(car))) + " | Level: " + Application.loadedLevelName + (Application.quitRequested ? " | Quit" : ""));
	}
}
