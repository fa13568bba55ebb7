/// <summary>
/// Kinds of sound AudioMag plays.
/// </summary>
public enum AudioTypeEnum
{
    Btn,
}
