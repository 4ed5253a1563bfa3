/// <summary>
/// An enumeration with one named member, Applicative, given the value 6.
/// </summary>
public enum TweenPlayCode
{
    Applicative = 6
}
