/// <summary>
/// Has one value, NONE, which is also the enum's default of zero.
/// </summary>
public enum ItemAnimationState
{
	NONE
}
