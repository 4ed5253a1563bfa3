/// <summary>
/// Three modes numbered 0 to 2 implicitly, with None as the default value.
/// </summary>
public enum EnemyCalType
{
    None,
    BoxColliderr,
    AllEnemy
}
