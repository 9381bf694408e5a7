/// <summary>
/// The diver's phase: standing, going up from the board, then diving down to the water.
/// </summary>
public enum ControlState
{
	IDLE,
	JUMPING,
	DIVING
}
