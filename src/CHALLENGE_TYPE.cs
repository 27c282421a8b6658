/// <summary>
/// Six kinds of challenge, from playing and scoring to finishing a song.
/// </summary>
public enum CHALLENGE_TYPE
{
	PLAY,
	SCORE,
	COLLECT_DIAMOND,
	SWITCH_LANE,
	CLAIM_BALL,
	FINISH_SONG
}
