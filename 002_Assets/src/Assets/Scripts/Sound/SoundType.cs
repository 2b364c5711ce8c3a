/// <summary>
/// Sound categories; EFFECT is the only one defined.
/// </summary>
public enum SoundType
{
	EFFECT
}
