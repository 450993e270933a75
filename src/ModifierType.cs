/// <summary>
/// What an older-generation modifier does to a run (RGame.applyMod).
/// </summary>
public enum ModifierType {
	EXTRA_LIFE,
	SCORE_UP,
	SCORE_UP_LESS_LIFE,
}
