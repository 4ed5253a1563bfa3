/// <summary>
/// Achievement record type reused unchanged for the daily task table.
/// </summary>
public class DailyData : AchievementData
{
}
