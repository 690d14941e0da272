// Stand-in for the SM scene manager asset: SMGameEnvironment, SMSceneManager, SMILevelProgress.
public interface SMILevelProgress { }

public class SMSceneManager
{
    class LevelProgress : SMILevelProgress { }
    readonly SMILevelProgress _progress = new LevelProgress();

    public SMILevelProgress UnmodifiableLevelProgress => _progress;
    /// <summary>Loads the Unity scene of that name (at the end of the frame).</summary>
    public void LoadScreen(string screenId) => UnityEngine.SceneManagement.SceneManager.LoadScene(screenId);
}

public class SMGameEnvironment
{
    public static SMGameEnvironment Instance { get; } = new SMGameEnvironment();
    public SMSceneManager SceneManager { get; } = new SMSceneManager();
}
