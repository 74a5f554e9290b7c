/// <summary>
/// Level states, numbered from 0 for Start to 6 for GameRevival.
/// </summary>
public enum LevelState
{
	Start,
	Complete,
	Exit,
	GameOver,
	GameEnd,
	GameRestart,
	GameRevival
}
