// Stand-in for the game's level types and for the BS_Utils library's level data: what the game sets
// when a song starts.
public enum BeatmapDifficulty
{
    Easy,
    Normal,
    Hard,
    Expert,
    ExpertPlus
}

public class GameplayModifiers
{
}

public class BeatmapLevel
{
    public string songName;
}

public interface IDifficultyBeatmap
{
    BeatmapLevel level { get; }

    BeatmapDifficulty difficulty { get; }
}

public class DifficultyBeatmap : IDifficultyBeatmap
{
    public BeatmapLevel level { get; set; }

    public BeatmapDifficulty difficulty { get; set; }
}

public class GameplayCoreSceneSetupData
{
    public IDifficultyBeatmap difficultyBeatmap;
    public GameplayModifiers gameplayModifiers;
}

namespace BS_Utils
{
    public class LevelData
    {
        public bool IsSet;
        public GameplayCoreSceneSetupData GameplayCoreSceneSetupData;
    }

    public static class Plugin
    {
        public static LevelData LevelData { get; } = new LevelData();
    }
}
