// button types handled by GUIClickEventReceiver.OnClick
public enum ClickType {
	Retry,
	getReady,
	Support,
	Submit,
	Start,
	LeaderBoard,
	Exit,
	Back,
	Audio,
	FaceBook,
	GooglePlay,
	Flap
}
