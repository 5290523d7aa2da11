using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;
using Xunit;

// The start's menu scene, with the web server stand-in behind the proxy setting.
public class MenuTests : SceneTest {
	static ApiServer server;
	MainMenuEvents menu;

	public MenuTests() {
		if (server == null) {
			var results = Path.GetTempFileName();
			File.WriteAllLines(results, Enumerable.Range(1, 16).Reverse().Select(i => "Racer" + i + "," + (60 + i) + ".25"));
			server = new ApiServer(results);
		}
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + server.Port);
		PlayerPrefs.DeleteAll();
		Application.loadedLevelName = "";
		menu = MenuScene.Build();
		Engine.Frame(2);
	}

	void Send(string message, object value = null) {
		menu.SendMessage(message, value);
	}

	static bool Shown(params Component[] widgets) {
		return widgets.All(w => w.gameObject.activeSelf);
	}

	static ColorPickerData Tile(string name) {
		return Engine.objects.First(g => g.name == name).GetComponent<ColorPickerData>();
	}

	void Pick(string tile) {
		Send("OnColorPick", Tile(tile).gameObject);
	}

	string Submit(string name) {
		return Log(() => {
			Send("OnSubmitProfile", name);
			Engine.Frame();
		});
	}

	[Fact]
	public void ProfileGetsAnIdAndKeepsTheName() {
		Assert.True(Shown(menu.ProfileMenu) && !Shown(menu.MainMenu));
		Submit("Anna");
		int id = PlayerPrefs.GetInt("PlayerUniqueID", -1);
		Assert.True(id > 0 && PlayerPrefs.GetString("PlayerName", "") == "Anna");
		Assert.DoesNotContain("Error", Submit("Bob"));
		Assert.True(PlayerPrefs.GetString("PlayerName", "") == "Bob" && PlayerPrefs.GetInt("PlayerUniqueID", -1) == id);
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:1");
		Assert.Contains("Error sending username", Submit("Cleo"));
	}

	[Fact]
	public void TopScoresShowTheBestFifteen() {
		var rows = menu.TopScoreTable.GetComponent<UILabel>().text.Split('\n');
		Assert.Equal(new object[] { 15, "1. Racer1 61.25", "15. Racer15 75.25" }, new object[] { rows.Length, rows[0], rows[14] });
	}

	[Fact]
	public void SinglePlayerPicksColourLapsAndTrack() {
		Send("SetSingleplayer");
		Assert.True(!Shown(menu.MainMenu) && Shown(menu.CarSelection, menu.ColorPicker));
		Assert.Equal("Carage", menu.PlayerCarLabel.text);
		Pick("Red");
		Assert.Equal(Tile("Red").DiffuseColor, MenuScene.Paint(menu.PlayerCars[0]));

		Send("OnContinueCarSelection");
		Assert.True(Shown(menu.TrackSelection));
		Assert.True(menu.LapCount.sliderValue == 0.3f && menu.LapCountLabel.text == "3");
		Send("OnLapSliderChange", 0.5f);
		Assert.Equal("5", menu.LapCountLabel.text);
		Send("OnLapSliderChange", 0f);
		Assert.Equal(1, GameMaster.Instance.lapCount);
		Send("SelectTrack1");
		Send("StartGame");
		Assert.Equal("Track1", Application.loadedLevelName);

		Send("OnBackCarSelection");
		Assert.True(Shown(menu.MainMenu) && !Shown(menu.CarSelection));
	}

	[Fact]
	public void SplitScreenPicksForEachPlayer() {
		Send("SetSplitscreen");
		Assert.Equal("Carage Player 1", menu.PlayerCarLabel.text);
		Send("OnContinueCarSelection");
		Assert.Equal("Carage Player 2", menu.PlayerCarLabel.text);
		Engine.Frame(101);
		Near(menu.CaruselTarget2.transform.forward, menu.Carusel.transform.forward);
		Pick("Blue");
		Assert.Equal(new[] { new Color(), Tile("Blue").DiffuseColor }, menu.PlayerCars.Select(car => MenuScene.Paint(car)));

		Send("OnBackCarSelection");
		Assert.Equal("Carage Player 1", menu.PlayerCarLabel.text);
		Send("OnContinueCarSelection");
		Send("OnContinueCarSelection");
		Assert.True(Shown(menu.TrackSelection));
	}

	[Fact]
	public void RaceCarsGetTheirPlayersColoursAndInput() {
		Send("SetSplitscreen");
		Pick("Red");
		Send("OnContinueCarSelection");
		Pick("Green");
		var cars = new[] { "Race car 1", "Race car 2" }.Select(name => MenuScene.Car(name).AddComponent<ArcadeCarController>()).ToArray();
		foreach (var car in cars) GameMaster.Instance.RegisterCarToPlayer(car.gameObject);
		Assert.Equal(Tile("Red").DiffuseColor, MenuScene.Paint(cars[0].gameObject));
		Assert.Equal(Tile("Green").RimColor, MenuScene.Paint(cars[1].gameObject, "_RimColor"));
		Assert.True(!cars[0].PlayerTwo && cars[1].PlayerTwo);
	}

	void Host(string name, bool password) {
		menu.ServerName.text = name;
		menu.ServerLan.isChecked = true;
		menu.ServerLapCount.sliderValue = 0.3f;
		menu.ServerPlayerCount.sliderValue = 0.4f;
		menu.ServerUsePassword.isChecked = password;
		menu.ServerPassword.text = "secret";
		Send("OnServerCreate");
	}

	[Fact]
	public void HostStartsAListedServerAndJoinsIt() {
		Host("Anna's race", true);
		var entry = TNLobbyClient.knownServers.list.Single();
		var master = GameMaster.Instance;
		Assert.Equal(new[] { "Anna's race", "Track1", "1/4" }, new[] { master.ServerName(entry.name), master.ServerStatus(entry.name), master.ServerPlayer(entry.playerCount, entry.name) });
		Assert.Equal(3, master.lapCount);
		Assert.True(Shown(menu.LobbyPanel, menu.MultiplayerStartRaceButton, menu.EditRaceButton));

		Send("OnStartMultiplayerGame");
		Assert.Equal("Track1", Application.loadedLevelName);
		Send("CancelMultiplayerHost");
		Assert.Empty(TNLobbyClient.knownServers.list);
		Assert.False(TNManager.isConnected);
	}

	[Fact]
	public void ServerListSelectsAndJoins() {
		Host("Open race", false);
		Send("CancelMultiplayerClient");
		TNLobbyClient.knownServers.list.Add(new TNet.ServerList.Entry { name = "Gone;Track1;2" });
		Send("OnRefreshServers");
		Send("OnRefreshServers");
		Assert.Equal(2, menu.ServerGrid.transform.childCount);
		var rows = Enumerable.Range(0, 2).Select(i => menu.ServerGrid.transform.GetChild(i).GetComponent<ServerPicker>()).ToArray();
		Assert.Equal(new[] { "Open race", "Track1", "0/4", "Gone" }, new[] { rows[0].ServerName.text, rows[0].ServerTrack.text, rows[0].ServerPlayers.text, rows[1].ServerName.text });

		rows[1].SendMessage("OnSelect", rows[1].gameObject);
		Near(rows[1].transform.position, menu.ServerSelector.transform.position);
		Send("OnJoinGame");
		Assert.Equal("Connection failed\nUnable to reach the server", menu.ConnectingLabel.text);
		rows[0].SendMessage("OnSelect", rows[0].gameObject);
		Send("OnJoinGame");
		Assert.True(TNManager.isConnected && Shown(menu.LobbyPanel));
		Send("CancelMultiplayerClient");
		Assert.False(TNManager.isConnected);
		TNManager.StopServer();
		TNLobbyClient.knownServers.list.Clear();
	}

	[Fact]
	public void OptionsAreShownAppliedCancelledAndKept() {
		Send("OnUpdateCurrentOptions");
		Assert.Equal(QualitySettings.names, menu.QualitySettingsList.items);
		Assert.Equal(new[] { "800X600", "1024X768", "1280X720" }, menu.ResolutionSettingsList.items);
		Assert.Equal(new[] { "Good", "1280X720" }, new[] { menu.QualitySettingsList.selection, menu.ResolutionSettingsList.selection });
		Assert.True(!menu.FullScreenSettings.isChecked && menu.MusicVolume.sliderValue == 1);

		Send("OnMusicSliderChange", 0.5f);
		Assert.Equal(0.5f, GameMaster.Instance.audio.volume);
		Send("OnUpdateCancelOptions");
		Assert.Equal(1, GameMaster.Instance.audio.volume);

		menu.QualitySettingsList.selection = "Fast";
		menu.ResolutionSettingsList.selection = "1024X768";
		menu.FullScreenSettings.isChecked = true;
		menu.MusicVolume.sliderValue = 0.25f;
		menu.SoundVolume.sliderValue = 0.75f;
		Send("OnUpdateOptions");
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		Assert.True(Screen.width == 1024 && Screen.height == 768 && Screen.fullScreen);
		Assert.Equal(0.75f, AudioListener.volume);

		Engine.Reset();
		MenuScene.Build();
		Assert.Equal(0.25f, GameMaster.Instance.musicVol);
		Screen.SetResolution(1280, 720, false);
		QualitySettings.SetQualityLevel(3);
	}

	[Fact]
	public void HintsFadeInTurn() {
		foreach (int i in new[] { 1, 2, 0 }) {
			var hint = menu.Hints[i].GetComponent<UILabel>();
			Assert.Equal(0, hint.alpha);
			Send("OnHintFade");
			Engine.Frame(51);
			Assert.Equal(1, hint.alpha);
		}
	}

	[Fact]
	public void ExitAsksToQuit() {
		Send("OnExitGame");
		Assert.True(Application.quitRequested);
	}
}
