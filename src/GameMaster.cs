using UnityEngine;

public class GameMaster : Singleton<GameMaster> {
	public string PlayerName;
	public int uniqueID = -1;
	public ReturnState returnState;
	public GameModes CurrentGameMode;
	public int lapCount = 3;
	public float musicVol;
	public float soundVol;
	public string track = "Track1";
	
	Color[] diffuseColors = new Color[2];
	Color[] rimColors = new Color[2];
	int registeredCars;
	
	void Awake () {
		musicVol = PlayerPrefs.GetFloat("MusicVolume", 1);
		soundVol = PlayerPrefs.GetFloat("SoundVolume", 1);
	}
	
	public void SetMusicVol(float vol)
	{
		musicVol = vol;
		if(audio != null)
			audio.volume = vol;
		PlayerPrefs.SetFloat("MusicVolume", vol);
	}
	
	public void SetSoundVol(float vol)
	{
		soundVol = vol;
		AudioListener.volume = vol;
		PlayerPrefs.SetFloat("SoundVolume", vol);
	}
	
	public void SetSingleplayer()
	{
		CurrentGameMode = GameModes.SinglePlayer;
	}
	
	public void SetSplitscreen()
	{
		CurrentGameMode = GameModes.SplitScreen;
	}
	
	public void SelectTrack1()
	{
		track = "Track1";
	}
	
	public void StartGame()
	{
		registeredCars = 0;
		if(TNManager.isConnected)
			TNManager.LoadLevel(track);
		else
			Application.LoadLevel(track);
	}
	
	public void SetPlayerColor(int player, Color diffuse, Color rim)
	{
		diffuseColors[player - 1] = diffuse;
		rimColors[player - 1] = rim;
	}
	
	public void ChangeMaterialColorRecursive(Transform t, string material, Color diffuse, Color rim)
	{
		if(t.renderer != null)
		{
			foreach(var m in t.renderer.materials)
			{
				if(m.name == material)
				{
					m.SetColor("_Color", diffuse);
					m.SetColor("_RimColor", rim);
				}
			}
		}
		
		for(int i = 0; i < t.childCount; i++)
			ChangeMaterialColorRecursive(t.GetChild(i), material, diffuse, rim);
	}
	
	// Cars are handed to the players in the order they register.
	public void RegisterCarToPlayer(GameObject car)
	{
		int player = Mathf.Clamp(registeredCars, 0, 1);
		registeredCars++;
		ChangeMaterialColorRecursive(car.transform, "Car Paint", diffuseColors[player], rimColors[player]);
		
		if(player == 1 && CurrentGameMode == GameModes.SplitScreen)
			car.GetComponent<ArcadeCarController>().PlayerTwo = true;
	}
	
	public void SetMultiplayerHost(string name, int players, int laps, bool usePassword, string serverPassword, bool lan)
	{
		CurrentGameMode = GameModes.Multiplayer;
		lapCount = laps;
		string password = usePassword ? serverPassword : "";
		
		Join(TNManager.StartServer(name + ";" + track + ";" + players, password, lan), password);
	}
	
	public void SetMultiplayerClient(TNet.ServerList.Entry entry)
	{
		CurrentGameMode = GameModes.Multiplayer;
		Join(entry, "");
	}
	
	void Join(TNet.ServerList.Entry entry, string serverPassword)
	{
		string error = TNManager.Connect(entry, serverPassword);
		if(error == null)
			NGUITools.Broadcast("OnJoinSuccess");
		else
			NGUITools.Broadcast("OnJoinFailed", error);
	}
	
	public void CancelMultiplayerHost()
	{
		TNManager.Disconnect();
		TNManager.StopServer();
	}
	
	public void CancelMultiplayerClient()
	{
		TNManager.Disconnect();
	}
	
	// A server advertises "name;track;players".
	public string ServerName(string info)
	{
		return info.Split(';')[0];
	}
	
	public string ServerStatus(string info)
	{
		return info.Split(';')[1];
	}
	
	public string ServerPlayer(int count, string info)
	{
		return count + "/" + info.Split(';')[2];
	}
}
