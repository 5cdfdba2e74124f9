// The host's part: builds the three scenes in code, as the scene files would hold them (art is
// blank, named placeholders), starts scene 0 and carries out typed commands, one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Invector;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Start runs the first frame. After that, frames pass only when a key or wait command steps
    /// the loop, so click, hit, enter and show all act at a frozen moment of simulated time. The
    /// loop ends when input runs out or when Application.Quit sets PlayerLoop.quit.
    /// </summary>
    public static void Main()
    {
        Start();
        // quit is tested before ReadLine, so after a quit no further line is waited for.
        for (string lLine; !PlayerLoop.quit && (lLine = Console.ReadLine()) != null; )
        {
            Command(lLine);
        }
    }

    public static void Start()
    {
        // PlayerLoop keeps the scenes in a list, so the order of these calls sets the build
        // indexes: MainMenu 0, GamePlay 1, Loading 2, as GameContants.SceneNames expects.
        PlayerLoop.AddScene("MainMenu", BuildMainMenu);
        PlayerLoop.AddScene("GamePlay", BuildGamePlay);
        PlayerLoop.AddScene("Loading", BuildLoading);
        SceneManager.LoadScene(0);
        // This is the first frame: Step builds any pending scene, then calls Awake and Start on
        // the new objects.
        PlayerLoop.Step();
    }

    /// <summary>Carries out one command; a line it can't read gets a one-line error.</summary>
    public static void Command(string pLine)
    {
        // Only the first space splits, so the argument keeps its spaces: "show Main Camera" looks
        // up the object named Main Camera.
        string[] lWords = pLine.Trim().Split(' ', 2);
        // A command given alone gets an empty argument; "key" alone then fails in Enum.Parse and
        // prints an error instead of stopping the program.
        string lRest = lWords.Length > 1 ? lWords[1] : "";
        try
        {
            switch (lWords[0])
            {
                case "click": Click(lRest.Split(' ', 2)); break;
                // The name must match a KeyCode member exactly, since Enum.Parse is
                // case-sensitive: "key Escape" works and "key escape" is an error. The key counts
                // as pressed for this one frame only, because Step clears it at the end.
                case "key": PlayerLoop.Press(Enum.Parse<KeyCode>(lRest)); break;
                // Time passes in whole frames of 0.1 simulated seconds: "wait 1.5" runs Round(1.5
                // / 0.1) = 15 frames, while "wait 0.04" rounds to 0 and runs none.
                case "wait": PlayerLoop.Wait(float.Parse(lRest, CultureInfo.InvariantCulture)); break;
                // Every space splits here, so the object's name must hold none: "hit X 250" deals
                // 250 damage to the active object X.
                case "hit": Hit(lRest.Split(' ')); break;
                // OnTriggerEnter goes to every component of the named active object, with the
                // Collider of the first active object tagged Player. If no such object exists,
                // GetComponent is called on null and the command prints an error.
                case "enter": Existing(lRest).SendMessage("OnTriggerEnter", GameObject.FindGameObjectWithTag("Player").GetComponent<Collider>()); break;
                // Unlike the other commands, show also finds inactive objects, since
                // PlayerLoop.Find ignores the active flag.
                case "show": Show(PlayerLoop.Find(lRest) ?? throw new ArgumentException("no object " + lRest)); break;
                case "": break;
                default: throw new ArgumentException("unknown command " + lWords[0]);
            }
        }
        catch (Exception lException)
        {
            // MethodInfo.Invoke wraps a thrown exception in a TargetInvocationException, so the
            // inner one is printed to show the game's own message.
            Console.WriteLine("error: " + (lException.InnerException ?? lException).Message);
        }
    }

    /// <summary>Calls the public method on the active object that holds the component, as a UI
    /// button's OnClick or an animation event does.</summary>
    static void Click(string[] pWords)
    {
        // The first word has the form Class.Method; a word without a dot fails at lName[1] and is
        // reported as an error.
        string[] lName = pWords[0].Split('.');
        // Only types in the game's assembly are looked up, by full name; a class in no namespace
        // goes by its plain name.
        Type lType = typeof(HUD).Assembly.GetType(lName[0]) ?? throw new ArgumentException("no class " + lName[0]);
        // This is the first component of that type found on an active object, in the order the
        // objects were made.
        UnityEngine.Object lTarget = UnityEngine.Object.FindObjectOfType(lType) ?? throw new ArgumentException("no active " + lName[0]);
        MethodInfo lMethod = lType.GetMethod(lName[1]) ?? throw new ArgumentException("no method " + pWords[0]);
        // Every parameter takes the same second word. A GameObject parameter gets the active
        // object of that name; any other parameter gets the word converted, so "click T.M 2"
        // passes 2 to an int parameter. A method with parameters but no second word fails at
        // pWords[1].
        object[] lArgs = lMethod.GetParameters().Select(p => p.ParameterType == typeof(GameObject)
            ? Existing(pWords[1])
            : Convert.ChangeType(pWords[1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        lMethod.Invoke(lTarget, lArgs);
    }

    static void Hit(string[] pWords)
    {
        // Damage goes through TakeDamage so that the object's own damage and death handlers run.
        // GetComponent also matches subclasses such as v_AIController and vThirdPersonController.
        Existing(pWords[0]).GetComponent<vCharacter>().TakeDamage(float.Parse(pWords[1], CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Only active objects are found; the error names the missing one.
    /// </summary>
    static GameObject Existing(string pName) => GameObject.Find(pName) ?? throw new ArgumentException("no active object " + pName);

    static void Show(GameObject pObject)
    {
        Console.WriteLine($"{pObject.name} active {pObject.activeSelf}");
        foreach (Component lComponent in pObject.GetComponents<Component>())
        {
            Type lType = lComponent.GetType();
            // This collects public instance fields and properties, inherited ones included.
            MemberInfo[] lMembers = lType.GetFields(BindingFlags.Instance | BindingFlags.Public)
                .Concat<MemberInfo>(lType.GetProperties(BindingFlags.Instance | BindingFlags.Public)).ToArray();
            // IsSubclassOf is false for Component itself, so members declared on Object and
            // Component (name, gameObject, transform, tag) are left out. Behaviour.enabled and the
            // game's own fields are still shown.
            foreach (MemberInfo lMember in lMembers.Where(m => m.DeclaringType.IsSubclassOf(typeof(Component))))
            {
                object lValue = lMember is FieldInfo lField ? lField.GetValue(lComponent) : ((PropertyInfo)lMember).GetValue(lComponent);
                Console.WriteLine($"  {lType.Name}.{lMember.Name} = {PlayerLoop.Format(lValue)}");
            }
        }
    }

    /// <summary>
    /// A new object starts active, so an inactive one is switched off right away. During a scene
    /// build that change prints nothing, because the loop mutes its log while building.
    /// </summary>
    static GameObject Make(string pName, bool pActive = true)
    {
        GameObject lObject = new GameObject(pName);
        lObject.SetActive(pActive);
        return lObject;
    }

    static T Make<T>(string pName, bool pActive = true) where T : Component => Make(pName, pActive).AddComponent<T>();

    /// <summary>
    /// Each name gets its index appended: Many("teamA", 3, false) makes teamA0, teamA1 and teamA2,
    /// all inactive.
    /// </summary>
    static GameObject[] Many(string pName, int pCount, bool pActive) => Enumerable.Range(0, pCount).Select(i => Make(pName + i, pActive)).ToArray();

    /// <summary>
    /// Sprites and clips are assets, not game objects, so they never enter the scene.
    /// </summary>
    static Sprite[] Sprites(string pName, int pCount) => Enumerable.Range(0, pCount).Select(i => new Sprite { name = pName + i }).ToArray();

    static AudioClip[] Clips(params string[] pNames) => pNames.Select(n => new AudioClip { name = n }).ToArray();

    static void BuildMainMenu()
    {
        SoundManager lSound = Make<SoundManager>("SoundManager");
        // Both sources sit on one object and GetComponent would return only the first, so each is
        // stored in its own field.
        lSound.musicSource = lSound.gameObject.AddComponent<AudioSource>();
        lSound.soundSource = lSound.gameObject.AddComponent<AudioSource>();
        // The array index is the ID that PlayMusic takes: music 0 is menuMusic and 1 is
        // matchMusic.
        lSound.musicClips = Clips("menuMusic", "matchMusic");
        lSound.soundClips = Clips("button", "lost", "won");
        RenderSettings.skybox = new Material { name = "skybox" };

        MainMenus lMenus = Make<MainMenus>("MainMenus");
        lMenus.teamA = Many("teamA", 3, false);
        lMenus.teamB = Many("teamB", 3, false);
        lMenus.mainMenu = Make("mainMenu", false);
        lMenus.teamSelectionMenu = Make("teamSelectionMenu", false);
        lMenus.fightTypeSelectionMenu = Make("fightTypeSelectionMenu", false);
        lMenus.playerSelectionMenu = Make("playerSelectionMenu", false);
        lMenus.rateUsBtn = Make("rateUsBtn", false);
        // Unlike the menu panels, the five player buttons start active.
        lMenus.playerSelectionBtn = Enumerable.Range(0, 5).Select(i => Make<Button>("playerBtn" + i)).ToArray();
        lMenus.mAnimator = Make<Animator>("menuCamera");

        MenuEnemyController lEnemies = Make<MenuEnemyController>("MenuEnemyController");
        lEnemies.menuPlayer = Make("menuPlayer").transform;
        lEnemies.enemies = Many("menuEnemy", 3, false);
    }

    static void BuildLoading()
    {
        Loading lLoading = Make<Loading>("Loading");
        lLoading.mStart = Make<Text>("startText");
        lLoading.mainImage = Make<Image>("splash");
        lLoading.images = Sprites("splash", 3);
    }

    static void BuildGamePlay()
    {
        HUD lHUD = Make<HUD>("HUD");
        lHUD.gameObject.tag = "PlayerUI";
        lHUD.dialogPanel = Make("dialogPanel", false);
        lHUD.levelCompleteDialog = Make("levelCompleteDialog", false);
        lHUD.levelFailedDialog = Make("levelFailedDialog", false);
        lHUD.levelPausedDialog = Make("levelPausedDialog", false);
        lHUD.levelObjectiveDialog = Make("levelObjectiveDialog", false);
        lHUD.rateUSDialog = Make("rateUSDialog", false);
        lHUD.objectiveTxt = Make<Text>("objectiveTxt");
        lHUD.rateUsTxt = Make<Text>("rateUsTxt");
        lHUD.timmerTxt = Make<Text>("timmerTxt");
        lHUD.levelFailTitleTxt = Make<Text>("levelFailTitleTxt");
        lHUD.userControls = new[] { Make("joystick"), Make("attackBtn"), Make("pauseBtn") };
        lHUD.playerSlider = Make<Slider>("playerSlider");
        lHUD.opponentSlider = Make<Slider>("opponentSlider");
        lHUD.player = Make<Image>("playerImage");
        lHUD.opponent = Make<Image>("opponentImage");

        LevelLoader lLoader = Make<LevelLoader>("LevelLoader");
        // There is one spawn point per fighter slot: the player's side stands in a row at z 0 and
        // the opponents face it at z 10, each row at x 0, -2 and 2.
        lLoader.currentPlayersPosition = new[] { new Vector3(0, 0, 0), new Vector3(-2, 0, 0), new Vector3(2, 0, 0) };
        lLoader.opponentPlayersPosition = new[] { new Vector3(0, 0, 10), new Vector3(-2, 0, 10), new Vector3(2, 0, 10) };
        // This makes six sets of five prefabs. A team's players and friends show the same portrait
        // names but get separate sprite arrays, since each Players call makes its own.
        lLoader.teamA = Fighters("PlayerA", Players("portraitA", false));
        lLoader.teamB = Fighters("PlayerB", Players("portraitB", false));
        lLoader.teamAFriends = Fighters("FriendA", Players("portraitA", true));
        lLoader.teamBFriends = Fighters("FriendB", Players("portraitB", true));
        lLoader.teamAEnemies = Fighters("EnemyA", Enemies("portraitA"));
        lLoader.teamBEnemies = Fighters("EnemyB", Enemies("portraitB"));

        GameObject lCamera = Make("Main Camera");
        // Camera.main looks up the MainCamera tag, so this object is the one it returns.
        lCamera.tag = "MainCamera";
        lCamera.AddComponent<Camera>();
        lCamera.AddComponent<vThirdPersonCamera>();

        MakeFriendWithYou lTrigger = Make<MakeFriendWithYou>("friendTrigger");
        lTrigger.gameObject.AddComponent<Collider>();
        // The companion is a separate active object, not part of the trigger's object.
        lTrigger.companion = Make<v_AICompanion>("companion");
    }

    /// <summary>Five fighter prefabs, kept out of the scene until LevelLoader instantiates them.</summary>
    static Transform[] Fighters(string pName, Action<GameObject, int> pBuild)
    {
        return Enumerable.Range(0, 5).Select(i =>
        {
            // Each fighter is built while it is still in the scene list, then Prefab takes it out,
            // so it gets no Awake, Start or Update. Copies made by Instantiate enter the scene and
            // do get them.
            GameObject lFighter = Make(pName + i);
            pBuild(lFighter, i);
            PlayerLoop.Prefab(lFighter);
            return lFighter.transform;
        }).ToArray();
    }

    static Action<GameObject, int> Players(string pPortraits, bool pIsFriend)
    {
        // The array is made once per call, so all five fighters built through one call share the
        // same five portraits.
        Sprite[] lImages = Sprites(pPortraits, 5);
        return (pFighter, pID) =>
        {
            MyPlayerController lPlayer = pFighter.AddComponent<MyPlayerController>();
            lPlayer.PlayerID = pID;
            lPlayer.isFriend = pIsFriend;
            lPlayer.playerImages = lImages;
            // A friend gets companion AI instead of the player's controller, lock-on and collider,
            // and keeps the Untagged tag, so only non-friend fighters are tagged Player.
            if (pIsFriend)
            {
                pFighter.AddComponent<v_AICompanion>();
                return;
            }
            pFighter.tag = "Player";
            pFighter.AddComponent<vThirdPersonController>();
            pFighter.AddComponent<vLockOn>();
            pFighter.AddComponent<Collider>();
        };
    }

    static Action<GameObject, int> Enemies(string pPortraits)
    {
        Sprite[] lImages = Sprites(pPortraits, 5);
        return (pFighter, pID) =>
        {
            MyEnemyController lEnemy = pFighter.AddComponent<MyEnemyController>();
            lEnemy.EnemyID = pID;
            lEnemy.opponentImages = lImages;
            // The controller's sensor field points at the sensor on the same prefab; Instantiate
            // redirects it to the copy's own sensor.
            pFighter.AddComponent<v_AIController>().sphereSensor = pFighter.AddComponent<v_AISphereSensor>();
        };
    }
}
