// block movement levels set by Bee through BlockGeneration.LevelSetting
public enum Level {
	One,
	Two,
	Three
}
