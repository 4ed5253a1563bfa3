/// <summary>
/// Two environments with explicit codes: PRD is 0 and so the default, DEV is 1.
/// </summary>
public enum DB_ENV
{
    PRD = 0,
    DEV = 1
}
