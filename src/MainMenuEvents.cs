/*
 * Drives the front-end menus by switching NGUI panels for the profile, car, track, options and
 * lobby screens, and passes each player choice to the GameMaster singleton. Start loads the name
 * and ID from PlayerPrefs and picks the first panel; a missing ID leads to the profile screen, and
 * submitting it fetches an ID or renames over HTTP. Car selection goes through one player in
 * single-player and two otherwise, tracked by currentPlayer. Lap sliders map 0..1 to 1..10 laps,
 * and the options screen takes a snapshot of the volumes so cancelling can restore them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class MainMenuEvents : MonoBehaviour 
{
	GameMaster master;
	
	public UIInput ProfileInput;
	
	public GameObject ServerRow;
	public GameObject TopScoreTable;
	
	public UIPanel RootServerListing;
	public UIGrid ServerGrid;
	public UISprite ServerSelector;
	
	public UIPopupList QualitySettingsList;
	public UIPopupList ResolutionSettingsList;
	
	public UICheckbox FullScreenSettings;
	public UISlider MusicVolume;
	public UISlider SoundVolume;
	
	public UISlider LapCount;
	public UILabel LapCountLabel;
	public UILabel LapCountLabelOnline;

	public UIPanel CarSelection;
	
	public UIPanel MainMenu;
	
	public UIPanel TrackSelection;
	public UIPanel ColorPicker;
	
	public UILabel PlayerCarLabel;
	public UIInput ProfileName;
	
	public GameObject[] PlayerCars;
	public GameObject Carusel;
	
	public GameObject CaruselTarget1;
	public GameObject CaruselTarget2;
	
	public UIPanel ProfileMenu;
	
	TNet.ServerList.Entry currentServerSelection;
	
	/// <summary>
	/// Lap slider changes are applied only while this is true: set when track selection opens,
	/// cleared when backing out of it.
	/// </summary>
	bool allowLapCountChange = false;
	
	// Create Server Controls
	public UIInput ServerName;
	public UIInput ServerPassword;
	public UICheckbox ServerUsePassword;
	public UICheckbox ServerLan;
	public UISlider ServerLapCount;
	public UISlider ServerPlayerCount;
	
	public UIPanel ConnectingPanel;
	public UIPanel LobbyPanel;
	
	public UILabel ConnectingLabel;
	
	public UIButton MultiplayerStartRaceButton;
	public UIButton EditRaceButton;
	
	/// <summary>
	/// Volumes captured when the options screen opens, used to detect changes and to restore them
	/// on cancel.
	/// </summary>
	float currentMusicVol = 0;
	float currentSoundVol = 0;
	
	/// <summary>
	/// Hint tweens cycled by OnHintFade; only the first HintCount of them are used, so HintCount
	/// must not exceed Hints.Length.
	/// </summary>
	public TweenAlpha[] Hints;
	public int HintCount;
	int currentHint;
	
	// Use this for initialization
	void Start () 
	{
		master = Singleton<GameMaster>.Instance.GetComponent<GameMaster>();
		if(master == null)
		{
			Debug.LogError("Scene missing GameMaster");
		}
		
		// Load Player Info
		master.PlayerName = PlayerPrefs.GetString("PlayerName","Player 1");
		ProfileName.text = master.PlayerName;
		
		// -1 means no server-issued ID yet; this value picks both the first panel below and the
		// request type in SubmitProfileToServer.
		master.uniqueID = PlayerPrefs.GetInt("PlayerUniqueID", -1);
		
		
		ResultManager.Instance.getTopList(15);
		
		// With no ID only the profile panel is shown; after ReturnedToMainMenu the main menu and
		// lobby panels are hidden instead.
		if(master.uniqueID == -1)
		{
			NGUITools.SetActive(ProfileMenu.gameObject,true);
			NGUITools.SetActive(MainMenu.gameObject,false);
		}
		else if(master.returnState == ReturnState.ReturnedToMainMenu)
		{
			NGUITools.SetActive(LobbyPanel.gameObject,false);
			NGUITools.SetActive(MainMenu.gameObject,false);
		}
		
		
		ResultManager.Instance.TopScoreTable = TopScoreTable;
		
	}
	
	public void Player1Agility()
	{
	}
	
	public void Player1Brutality()
	{
	}
	
	
	public void Player2Agility()
	{
	}
	
	public void Player2Brutality()
	{
	}
	
	public void OnSubmitProfile(string name)
    {
        StartCoroutine(SubmitProfileToServer(name));
	}

    /// <summary>
    /// Without an ID, asks the backend for one and stores it; with an ID and a changed name, asks
    /// for a rename. The name is then saved locally in every case except a failed rename request.
    /// </summary>
    public IEnumerator SubmitProfileToServer(string name)
    {
		if(master.uniqueID == -1)
		{
			var form = new WWWForm();
			// The request is a semicolon-separated command and name, encrypted, then sent as the
			// UTF-8 bytes of the cipher text.
			var cryptedData = SimpleCryptor.SimpleTripleDes("AskForID" + ";" + name);
			var postData = System.Text.Encoding.UTF8.GetBytes(cryptedData);
			var www = new WWW("http://www.game-backend.example/api.php",postData,form.headers); 
			yield return www;
			
			if (www.error != null && www.error.Length > 0)
			{
				// Received response but.....
				Debug.Log("Error sending username: " + www.error);
			}
			else
			{
				// A reply whose first field is RetOK carries the new ID in its second field; any
				// other reply leaves the ID at -1.
				var decrypted = SimpleCryptor.SimpleTripleDesDecrypt(www.text);
				char[] delimiterChars = {';'};
				string[] values = decrypted.Split(delimiterChars);
				
				if(values[0] == "RetOK")
				{
					master.uniqueID = int.Parse(values[1]);
					PlayerPrefs.SetInt("PlayerUniqueID",master.uniqueID);
				}
			}
		}
		else if(master.PlayerName != name)
		{
			var form = new WWWForm();
			// The rename payload is the command, then the name and ID joined by a comma, e.g.
			// ChangeID;Racer,42.
			var cryptedData = SimpleCryptor.SimpleTripleDes("ChangeID" + ";" + name + "," + master.uniqueID);
			var postData = System.Text.Encoding.UTF8.GetBytes(cryptedData);
			var www = new WWW("http://www.game-backend.example/api.php",postData,form.headers); 
			yield return www;
			
			if (www.error != null && www.error.Length > 0)
			{
				// Received response but.....
				Debug.Log("Error sending username: " + www.error);
				yield break;
			}
		}
		master.PlayerName = name;
		PlayerPrefs.SetString("PlayerName",name);
    }
	
	public void OnSubmitProfile2()
	{
		OnSubmitProfile(ProfileInput.text);
	}
	
	public void OnRefreshServers()
	{
		// Going from the last child down keeps the remaining indices valid even if a child is
		// detached as it is destroyed.
		for(int i = ServerGrid.transform.childCount - 1; i >= 0 ; i--)
		{
			NGUITools.Destroy(ServerGrid.transform.GetChild(i).gameObject);
		}
		ServerGrid.Reposition();
		
		for(int i = 0; i < TNLobbyClient.knownServers.list.size; i++)
		{
			var entry = TNLobbyClient.knownServers.list[i];
			
			// Each known lobby server gets a row whose ServerPicker reports clicks back to this
			// object through OnServerSelect.
			GameObject server = NGUITools.AddChild(ServerGrid.gameObject, ServerRow);
			ServerPicker p = server.GetComponent<ServerPicker>();
			p.MenuManager = gameObject;
			p.Selector = ServerSelector;
			p.ServerName.text = Singleton<GameMaster>.Instance.ServerName(entry.name);
            p.serverInfo = entry;
			p.ServerTrack.text = Singleton<GameMaster>.Instance.ServerStatus(entry.name);
			p.ServerPlayers.text = Singleton<GameMaster>.Instance.ServerPlayer(entry.playerCount,entry.name);
		}
		ServerGrid.Reposition();
	}
	
	public void OnServerSelect(TNet.ServerList.Entry entry)
	{
		currentServerSelection = entry;
	}
	
	
	public void OnColorPick(GameObject ob)
	{
		var diffuseColor = ob.GetComponent<ColorPickerData>().DiffuseColor;
		var rimColor = ob.GetComponent<ColorPickerData>().RimColor;
		
		// currentPlayer counts from 1, so player 1 paints PlayerCars[0].
		Singleton<GameMaster>.Instance.ChangeMaterialColorRecursive(PlayerCars[currentPlayer-1].transform,"Car Paint",diffuseColor,rimColor);
		
		Singleton<GameMaster>.Instance.SetPlayerColor(currentPlayer,diffuseColor,rimColor);
	}
	
	void OnStartMultiplayerGame()
	{
			Singleton<GameMaster>.Instance.StartGame();
	}
	
	void StartGame()
	{
		Singleton<GameMaster>.Instance.StartGame();
	}
	
	void SelectTrack1()
	{
			Singleton<GameMaster>.Instance.SelectTrack1();
	}
	
	void SetSingleplayer()
	{		
		Singleton<GameMaster>.Instance.SetSingleplayer();
		
		NGUITools.SetActive(MainMenu.gameObject,false);
		NGUITools.SetActive(CarSelection.gameObject,true);
		NGUITools.SetActive(ColorPicker.gameObject,true);
		
		PlayerCarLabel.text = "Carage";
	}
	
	
	
	void SetSplitscreen()
	{		
		Singleton<GameMaster>.Instance.SetSplitscreen();
		
		NGUITools.SetActive(MainMenu.gameObject,false);
		NGUITools.SetActive(CarSelection.gameObject,true);
		NGUITools.SetActive(ColorPicker.gameObject,true);
		
		currentPlayer = 1;
		PlayerCarLabel.text = "Carage Player 1";
	}

	/// <summary>
	/// The player, counted from 1, whose car is being configured; only the non-single-player path
	/// moves it to 2.
	/// </summary>
	int currentPlayer = 1;
	
	void OnContinueCarSelection()
	{
		if(Singleton<GameMaster>.Instance.CurrentGameMode == GameModes.SinglePlayer)
		{
			NGUITools.SetActive(CarSelection.gameObject,false);
			NGUITools.SetActive(TrackSelection.gameObject,true);
			
			// The slider covers 0..1 for 0..10 laps, e.g. 3 laps sets it to 0.3.
			LapCount.sliderValue = master.lapCount / 10.0F;
			LapCountLabel.text = master.lapCount.ToString();
			
			allowLapCountChange = true;
		}
		else
		{
			// The second player has finished, so move on to track selection; otherwise show player
			// 2's car and advance.
			if(currentPlayer == 2)
			{
				NGUITools.SetActive(CarSelection.gameObject,false);
				NGUITools.SetActive(TrackSelection.gameObject,true);
				
				LapCount.sliderValue = master.lapCount / 10.0F;
				LapCountLabel.text = master.lapCount.ToString();
				
				allowLapCountChange = true;
			}
			else
			{
				// Rotates the carousel over 2 seconds to bring player 2's car into view.
				TweenRotation.Begin(Carusel, 2, CaruselTarget2.transform.rotation);
				NGUITools.SetActive(ColorPicker.gameObject,true);
				PlayerCarLabel.text = "Carage Player 2";
				currentPlayer++;
			}
		}
	}
	
	void OnBackCarSelection()
	{
		if(Singleton<GameMaster>.Instance.CurrentGameMode == GameModes.SinglePlayer)
		{
			NGUITools.SetActive(MainMenu.gameObject,true);
			NGUITools.SetActive(CarSelection.gameObject,false);
		}
		else
		{
			// Going back from player 2 returns to player 1 without leaving the car screen.
			if(currentPlayer == 2)
			{
				TweenRotation.Begin(Carusel, 2, CaruselTarget1.transform.rotation);
				PlayerCarLabel.text = "Carage Player 1";
				currentPlayer--;
				NGUITools.SetActive(ColorPicker.gameObject,true);
				return;
			}
			else
			{
				NGUITools.SetActive(MainMenu.gameObject,true);
				NGUITools.SetActive(CarSelection.gameObject,false);
			}
		}
	}
	
	void OnBackTrackSelection()
	{	
		allowLapCountChange = false;
		NGUITools.SetActive(ColorPicker.gameObject,true);
	}
	
	void OnInputReset()
	{
		// Broadcast sends InputUpdated to every active object once the bindings have been reset.
		SetupScript.ResetInput();
		NGUITools.Broadcast("InputUpdated");
	}
	
	void OnServerCreate()
	{
		SetMultiplayerHost();
	}
	
	void SetMultiplayerHost()
	{
		// A lap slider at 0 is raised to 0.1, so the count runs 1..10; e.g. 0.35 gives ceil(3.5) =
		// 4 laps.
		float lapSlider = ServerLapCount.sliderValue;
		if(lapSlider == 0)
			lapSlider = 0.1F;
		
		int lap = Mathf.CeilToInt(lapSlider * 10.0F);
		
		
		// A player slider at or below 0.1 becomes 0.2, so hosts allow 2..10 players; e.g. 0.45
		// gives ceil(4.5) = 5.
		float playerSlider = ServerPlayerCount.sliderValue;
		if(playerSlider <= 0.1F)
			playerSlider = 0.2F;
		
		int player = Mathf.CeilToInt(playerSlider * 10.0F);
		
		Singleton<GameMaster>.Instance.SetMultiplayerHost(ServerName.text,player,lap,ServerUsePassword.isChecked,ServerPassword.text,ServerLan.isChecked);
	}
	
	void CancelMultiplayerHost()
	{
		Singleton<GameMaster>.Instance.CancelMultiplayerHost();
	}
	
	void OnJoinGame()
	{
		// Uses the entry last reported through OnServerSelect.
		Singleton<GameMaster>.Instance.SetMultiplayerClient(currentServerSelection);
	}
	
	public void OnJoinFailed(string message)
	{
		ConnectingLabel.text = "Connection failed\n" + message;
	}
	
	public void OnJoinSuccess()
	{
		 NGUITools.SetActive(ConnectingPanel.gameObject, false);
		
		// Only the host sees the start and edit race buttons.
		if(TNManager.isHosting)
		{
			NGUITools.SetActive(MultiplayerStartRaceButton.gameObject, true);
			NGUITools.SetActive(EditRaceButton.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(MultiplayerStartRaceButton.gameObject, false);
			NGUITools.SetActive(EditRaceButton.gameObject, false);
		}
		
		NGUITools.SetActive(LobbyPanel.gameObject, true);
	}
	
	public void OnLobbyDataCompleted()
	{
	}
	
	void OnCancelLobby()
	{
	}
	
	void CancelMultiplayerClient()
	{
		Singleton<GameMaster>.Instance.CancelMultiplayerClient();
	}
	
	void OnExitGame()
	{
		Application.Quit();
	}
	
	void OnUpdateCurrentOptions()
	{
		// Rebuilds both lists from the engine each time the options open, then selects the current
		// quality level and resolution.
		QualitySettingsList.items.Clear();
		foreach(var name in QualitySettings.names)
		{
			QualitySettingsList.items.Add(name);
		}
		int qualityLevel = QualitySettings.GetQualityLevel();
		QualitySettingsList.selection = QualitySettings.names[qualityLevel];
		
		ResolutionSettingsList.items.Clear();
		foreach(var reso in Screen.resolutions)
		{
			// Entries have the form widthXheight, e.g. 1920X1080, which OnUpdateOptions parses
			// back.
			ResolutionSettingsList.items.Add(reso.width + "X" + reso.height);
		}
		ResolutionSettingsList.selection = Screen.width + "X" + Screen.height;

		FullScreenSettings.isChecked = Screen.fullScreen;
		
		MusicVolume.sliderValue = master.musicVol;
		currentMusicVol = master.musicVol;
		
		SoundVolume.sliderValue = master.soundVol;
		currentSoundVol = master.soundVol;
		
	}
	
	void OnUpdateOptions()
	{
		// The quality index is the selected name's position in the list, which follows
		// QualitySettings.names order as filled in OnUpdateCurrentOptions.
		var qualityLevel = QualitySettingsList.items.FindIndex( n => n == QualitySettingsList.selection);
		if(QualitySettings.GetQualityLevel() != qualityLevel)
			QualitySettings.SetQualityLevel(qualityLevel);
		
		var h = Screen.height;
		var w = Screen.width;
		
		var reso = w + "X" + h;
		
		// The resolution is set again only if the chosen entry or the fullscreen box differs from
		// the current screen.
		if(ResolutionSettingsList.selection.CompareTo(reso) != 0 || FullScreenSettings.isChecked != Screen.fullScreen)
		{
			char[] delimiterChars = {'X'};
			// Splitting 1280X720 on X gives 1280 and 720.
			string[] values = ResolutionSettingsList.selection.Split(delimiterChars);
			
			w = int.Parse(values[0]);
			h = int.Parse(values[1]);
			
			Screen.SetResolution(w,h,FullScreenSettings.isChecked);
		}
		
		// The sliders already change the volume live; these calls apply the final value when it
		// differs from the snapshot.
		if(currentMusicVol != MusicVolume.sliderValue)
			master.SetMusicVol(MusicVolume.sliderValue);
		
		if(currentSoundVol != SoundVolume.sliderValue)
			master.SetSoundVol(SoundVolume.sliderValue);
	}
	
	void OnUpdateCancelOptions()
	{		
		// Restores the volumes captured when the options opened, undoing any live slider changes.
		master.SetMusicVol(currentMusicVol);
		master.SetSoundVol(currentSoundVol);
	}
	
	void OnMusicSliderChange(float vol)
	{
		master.SetMusicVol(vol);
	}
	
	void OnSoundSliderChange(float vol)
	{
		master.SetSoundVol(vol);
	}
	
	void OnLapSliderChange(float value)
	{
		if(allowLapCountChange)
		{
			// Zero is treated as 0.1 so the minimum is one lap; e.g. 0.72 gives ceil(7.2) = 8
			// laps.
			if(value == 0)
				value = 0.1F;
			
			master.lapCount = Mathf.CeilToInt(value * 10.0F);
			LapCountLabel.text = master.lapCount.ToString();
			LapCountLabelOnline.text = master.lapCount.ToString();
		}
	}
	
	void OnHintFade()
	{
		// Cycles through the first HintCount hints, e.g. with 3 hints the order runs 1, 2, 0, 1.
		currentHint++;
		
		if(currentHint > (HintCount-1))
			currentHint = 0;
		
		// Reset followed by Play(true) restarts the alpha tween forward from its beginning.
		Hints[currentHint].Reset();
		Hints[currentHint].Play(true);
	}
}
