/// <summary>
/// A minigame manager's state. GAME is the running state under the name MusicNoteManager reads.
/// </summary>
public enum MinigameStates
{
	RUNNING,
	PAUSED,
	END,
	INTERVAL,
	GAME = RUNNING
}
