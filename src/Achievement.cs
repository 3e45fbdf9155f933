/// <summary>
/// Achievements of the achievements page. The value's name is the PlayerPrefs key of its earned
/// state (1 = earned), see AchievementUIItem.
/// </summary>
public enum Achievement
{
    ArcadeLevel10 = 0,
    ArcadeLevel60,
    ArcadeLevel120,
    ArcadeLevel240,
    ArcadeLevel360,
    BonusFlags10,
    BonusFlags70,
    EndlessScore50,
    EndlessScore100,
    SpecialPin,
}
