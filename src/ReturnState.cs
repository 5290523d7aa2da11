public enum ReturnState {
	None,
	ReturnedToMainMenu
}
