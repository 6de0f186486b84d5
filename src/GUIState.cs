// screens handled by GUIManager.showGUI
public enum GUIState {
	MainMenu,
	EndGame,
	preGame,
	InGame,
	Support
}
