/// <summary>
/// Chapter kinds: story is 0, which is also the enum's default.
/// </summary>
public enum Chapter_Type
{
    STORY = 0
}
