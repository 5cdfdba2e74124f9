/// <summary>
/// Game state shared by every scene. Being static, it survives scene loads for the whole session.
/// </summary>
public static class GameContants {

    public enum GameStates {GamePlay, Pause};

    /// <summary>
    /// The value is the scene's build index; build index 2 is the Loading scene.
    /// </summary>
    public enum SceneNames {MainMenu = 0, GamePlay = 1};

    public enum FightType {ONE_TO_ONE, ONE_TO_MANY, MANAY_TO_MANY};

    public static GameStates currentGameState;
    public static SceneNames currentScene;
    public static FightType currentFightType;
    public static int currentTeam;

    /// <summary>
    /// Picked fighters: the player, then the two friends of the three-versus-three mode.
    /// </summary>
    public static int[] selectedPlayerIDs = new int[3];

    public static int gamePlayCounter;
    public static bool isPrefInitialized;
    public static bool isLevelSelectionMenu;
    public static bool isGPCameraFixed;
}
