public enum GameModes {
	SinglePlayer,
	SplitScreen,
	Multiplayer
}
