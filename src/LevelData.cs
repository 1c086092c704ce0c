/// <summary>
/// The level being played and the stars earned in the level just finished.
/// </summary>
public class LevelData
{
    public static readonly LevelData Instance = new LevelData();

    // 0-based index of the level played.
    public int currentLevel;
    public int currentStarNum;

    public int currentShowLevel
    {
        get { return currentLevel + 1; }
    }
}
