using System.Linq;
using System.Reflection;
using UnityEngine;

// The main menu scene, laid out as Unity would load it: the game's objects, the menu and the widgets it names.
public static class MenuScene {
	public static MainMenuEvents Build() {
		new GameObject("GameMaster").AddComponent<AudioSource>().gameObject.AddComponent<GameMaster>();
		new GameObject("ResultManager").AddComponent<ResultManager>();
		new GameObject("Setup").AddComponent<SetupScript>();
		new GameObject("ProtoCheck").AddComponent<ProtoCheck>();
		new GameObject("Screenshot").AddComponent<TakeScreenshot>();

		var menu = new GameObject("Menu").AddComponent<MainMenuEvents>();
		foreach (var field in typeof(MainMenuEvents).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
			if (field.FieldType == typeof(GameObject)) field.SetValue(menu, new GameObject(field.Name));
			else if (field.FieldType.IsSubclassOf(typeof(Component))) {
				var widget = new GameObject(field.Name).AddComponent(field.FieldType);
				widget.gameObject.SetActive(field.FieldType != typeof(UIPanel) || field.Name == "MainMenu");
				field.SetValue(menu, widget);
			}
		}
		menu.TopScoreTable.AddComponent<UILabel>();
		menu.CaruselTarget2.transform.rotation = Quaternion.Euler(0, 180, 0);
		menu.PlayerCars = new[] { Car("Car 1"), Car("Car 2") };

		var row = menu.ServerRow.AddComponent<ServerPicker>();
		row.ServerName = Label(menu.ServerRow, "Name");
		row.ServerTrack = Label(menu.ServerRow, "Track");
		row.ServerPlayers = Label(menu.ServerRow, "Players");

		menu.Hints = Enumerable.Range(1, 3).Select(i => {
			var hint = Label(menu.gameObject, "Hint");
			hint.text = "Hint " + i;
			hint.alpha = 0;
			return hint.gameObject.AddComponent<TweenAlpha>();
		}).ToArray();
		menu.HintCount = menu.Hints.Length;

		Tile("Red", Color.red, Color.white);
		Tile("Blue", Color.blue, Color.white);
		Tile("Green", new Color(0, 1, 0), Color.black);

		foreach (var key in new[] { "Accelerate", "Brake", "Left", "Right", "Accelerate 2", "Brake 2", "Left 2", "Right 2" }) {
			var input = new GameObject(key).AddComponent<InputChange>();
			input.Key = key;
			input.Primary = true;
			input.inputLabel = input.gameObject.AddComponent<UILabel>();
		}
		return menu;
	}

	// A car whose body is painted with the "Car Paint" material.
	public static GameObject Car(string name) {
		var car = new GameObject(name);
		var body = new GameObject("Body");
		body.transform.parent = car.transform;
		body.AddComponent<Renderer>().materials = new[] { new Material("Car Paint") };
		return car;
	}

	public static Color Paint(GameObject car, string property = "_Color") {
		return car.GetComponentsInChildren<Renderer>()[0].materials[0].GetColor(property);
	}

	static UILabel Label(GameObject parent, string name) {
		var label = new GameObject(name).AddComponent<UILabel>();
		label.transform.parent = parent.transform;
		return label;
	}

	static void Tile(string name, Color diffuse, Color rim) {
		var tile = new GameObject(name).AddComponent<ColorPickerData>();
		tile.ColorTile = tile.gameObject.AddComponent<UISprite>();
		tile.DiffuseColor = diffuse;
		tile.RimColor = rim;
	}
}
