/// <summary>
/// Game phases. Loading is the zero value; the level generator scales time only in Playing.
/// </summary>
public enum GameState
{
	Loading,
	Intro,
	Playing,
	Paused,
	End
}
