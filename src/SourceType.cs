/// <summary>
/// The value is the index into AudioController.source.
/// </summary>
public enum SourceType
{
    Music = 0,
    Sound = 1
}
