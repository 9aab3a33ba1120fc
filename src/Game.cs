using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;


/// <summary>
/// Drives the round through a small state machine and keeps static handles so that puzzles, the HUD
/// and the player can reach it without holding a reference.
/// </summary>
public class Game : MonoBehaviour
{
    [Header("Game")]
    public Player PlayerAsset = null;                       // Player Asset
    public GameObject MapAsset = null;                      // Map Asset
    public int MinComboLevel = 1;                           // The minimum value of ComboLevel can be
    public int MaxComboLevel = 64;                          // The maximum value of ComboLevel can be
    public int PuzzleScore = 100;                           // Default score to award for completing a puzzle
    public timer GameTimer;

    [Header("Puzzle")]
    public int MaxConcurrentPuzzles = 8;                    // The maximum number of puzzles that can be present at a given time
    public timer PuzzleRollTimer;                                                               // The amount of time to wait before rolling for another puzzle
    Puzzle[] PuzzlesInScene = null;                                                             // A chache of all the puzzle objects present in the Scene
    List<PuzzleLink> PuzzleLinks = new List<PuzzleLink>();                                      // A list of puzzle objects that are currently not completed, used for scoring logic

    [Header("Puzzle Marker")]
    public Transform PuzzleMarkerParent = null;                     // Optional transform to parent the spawned Puzzle Markers to (for organisation)
    [SerializeField]
    SpriteRenderer PuzzleMarkerAsset = null;                        // Marker Sprite asset
    public float PuzzleMarkerOffsetMax = 3;                         // The distance from the Player the PuzzleMarker can be at 100% proximity

    [Header("UI")]
    public Canvas OverlayCanvas;
    public RectTransform MainMenu = null;                           // The main menu container to use for the Main Menu
    public RectTransform EndMenu = null;                            // The End menu container to use for the End Menu
    public GameHUD HUD = null;                                      // The GameHUD container to use for the game gameplay HUD
    public FloatingText FloatingTextAsset = null;                   // The floating text asset to use for spawned messages
    public float FadeDuration = 0.2f;
    public Image FullscreenFade = null;
    public Button PlayButton;
    public Button EndGamePlayButton;
    public Text EndMenuScoreText;
    public Text EndMenuComboText;
    public Text EndMenuHighScoreText;
    public Text EndMenuHighComboText;
    public Image WifeImage;
    public Sprite WifeGood;
    public Sprite WifeBad;

    public EventSystem eSys;

    state State = state.MainMenu;                                       // The current state of the Game State Machine
    /// <summary>
    /// Set in Awake, so the static methods below are only usable after this component has woken up.
    /// </summary>
    public static Game Handle;
    public static CameraController Camera = null;                      // A handle to the CameraController that controls the third person perspective of the game
    static Player Player = null;                                       // Runtime instance of the PlayerAsset used subsequently for gameplay
    static GameObject Map = null;                                      // Runtime instance of the MapAsset used subsequently for gameplay
    public static PlayerStats  StatsRuntime = new PlayerStats();       // The runtime PlayerStats object that reports the score/combo of the active game
    public static SaveFile SaveFile = new SaveFile();                  // The SaveFile object used to serialize/deserialize highscore data

    const string LOGGER_GAME = "<b>Game:</b> ";
    const string FILE_SAVE = "/Save/Highscore.sav";

    /// <summary>
    /// State Machine State Enumeration.
    /// Main Menu    :   Game is not active and UI starts at the Menu screen. Player awaits Play command to proceed to GameLoop.
    /// GameLoop     :   Game is active, gameplay UI is displayed and player can play the game. Player awaits Quit command to end game and export state to End Game.
    /// EndMenu      :   Game is complete, UI is showing game results. Player awaits Play command to return to Main Menu.
    /// </summary>
    enum state
    {
        MainMenu,
        GameLoop,
        EndMenu,
        Restart,
    }

    class PuzzleLink
    {
        public Puzzle Puzzle;
        public SpriteRenderer PuzzleMarker;
    }

    void Awake()
    {
        Handle = this;
        Camera = FindObjectOfType<CameraController>();
        // Capacity is only a size hint, and it is taken before Init lowers MaxConcurrentPuzzles to
        // the number of puzzles found.
        PuzzleLinks.Capacity = MaxConcurrentPuzzles;
        State = state.MainMenu;
    }

    void Start()
    {
        HUD.gameObject.SetActive(false);
        MainMenu.gameObject.SetActive(true);
        EndMenu.gameObject.SetActive(false);
        // Clearing the field first makes sure the new assignment counts as a change, so the Play
        // button becomes the default selection.
        eSys.firstSelectedGameObject = null;
        eSys.firstSelectedGameObject = PlayButton.gameObject;
        PlayButton.Select();
        // Loaded here and not in Init, so the end screen compares against the best values stored
        // on disk at launch.
        SaveFile = LoadHighscore();
    }

    /// <summary>
    /// Spawns a fresh map and player and resets the stats. RestartCo always calls ClearGameState
    /// first, so repeated rounds never stack up maps or players.
    /// </summary>
    public static void Init()
    {
        Debug.Log(LOGGER_GAME + "Init");
        Debug.Log("Highscore is: " + SaveFile.Highscore);
        Debug.Log("MaxCombo is: " + SaveFile.MaxComboLevel);

        Map = Instantiate(Handle.MapAsset, Handle.transform);
        Player = Instantiate(Handle.PlayerAsset, Handle.transform);
        Camera.Target = Player.transform;

        StatsRuntime.Score = 0;
        // A new round always starts at combo 1 rather than MinComboLevel.
        StatsRuntime.ComboLevel = 1;
        StatsRuntime.NewHighscoreAchieved = false;
        StatsRuntime.NewComboLevelAchieved = false;
        
        // Runs right after the map is instantiated, so the search covers the puzzles of the new
        // map. With zero puzzles, MaxConcurrentPuzzles becomes 0 and no puzzle is ever rolled.
        Handle.PuzzlesInScene = FindObjectsOfType<Puzzle>();
        // Capping at the scene count keeps the roll loop in Update from spinning forever once
        // every puzzle is already active.
        Handle.MaxConcurrentPuzzles = Mathf.Min(Handle.MaxConcurrentPuzzles, Handle.PuzzlesInScene.Length);

        // Cache Puzzles
        Debug.Log(LOGGER_GAME + Handle.PuzzlesInScene.Length + " Puzzles found.");
        Handle.GameTimer.Restart();
        Handle.HUD.gameObject.SetActive(true);
        Handle.MainMenu.gameObject.SetActive(false);
        Handle.EndMenu.gameObject.SetActive(false);
    }

    /// <summary>
    /// Tears down everything Init created, along with the active puzzle links and their markers.
    /// </summary>
    public static void ClearGameState()
    {
        Debug.Log(LOGGER_GAME + "Clear Game State");
        
        // Destroy & Clear Staged Assets        
        if (Player)
        {
            Destroy(Player.gameObject);
        }
        if (Map)
        {
            Destroy(Map.gameObject);
        }

        Handle.HUD.gameObject.SetActive(false);

        foreach (PuzzleLink Link in Handle.PuzzleLinks)
        {
            Destroy(Link.PuzzleMarker.gameObject);
        }
        Handle.PuzzleLinks.Clear();
        // Destroy is deferred to the end of the frame, so the child count stays the same during
        // this loop and indexing by i reaches every marker.
        for (int i = 0; Handle.PuzzleMarkerParent && i < Handle.PuzzleMarkerParent.childCount; i++)
        {
            Destroy(Handle.PuzzleMarkerParent.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Lerps from the image's current colour each frame, so the fade eases out and then snaps to
    /// DestColor at the end. A zero Duration skips the loop and sets the colour at once.
    /// </summary>
    public IEnumerator ScreenFadeCo(Color DestColor, float Duration)
    {
        float Elapsed = 0;
        while (Elapsed < Duration)
        {
            FullscreenFade.color = Color.Lerp(FullscreenFade.color, DestColor, Elapsed / Duration);
            Elapsed += Time.deltaTime;
            yield return null;
        }

        FullscreenFade.color = DestColor;
    }

    /// <summary>
    /// The Restart state stops Update from running gameplay or accepting input while the screen is
    /// black.
    /// </summary>
    public IEnumerator RestartCo()
    {
        State = state.Restart;
        yield return StartCoroutine(ScreenFadeCo(Color.black, FadeDuration));
        ClearGameState();
        // Waits one frame so the Destroy calls from ClearGameState take effect before Init
        // searches for Puzzle objects. Otherwise the old map's puzzles would be found as well.
        yield return null;
        Init();
        yield return StartCoroutine(ScreenFadeCo(Color.clear, FadeDuration));
        State = state.GameLoop;
    }

    
    void Update() 
    {
        switch (State)
        {
            case state.GameLoop:

                // New puzzles are only rolled while the number of active ones is below the cap,
                // which keeps at least one inactive puzzle available to pick.
                if (PuzzleLinks.Count < MaxConcurrentPuzzles)    
                {
                    if (PuzzleRollTimer.Tick())
                    {
                        Puzzle P = null;

                        // Roll a previously inactive Puzzle into active
                        do
                        {
                            Debug.Log(LOGGER_GAME + "Rolling Random Puzzle...");
                            
                            int Index = UnityEngine.Random.Range(0, PuzzlesInScene.Length);
                            P = PuzzlesInScene[Index];

                            if (!P.IsInteractable)
                            {
                                Debug.Log(LOGGER_GAME + "Puzzle found (" + P.name + ")");
                                AddPuzzle(P);
                                PuzzleRollTimer.Restart();
                            }
                        }
                        while (!P.IsInteractable);
                        
                    }
                }
                
                // Update Puzzle Markers
                for (int i = 0; i < PuzzleLinks.Count; i++)
                {
                    PuzzleLink Link = PuzzleLinks[i];
                    Puzzle P = Link.Puzzle;
                    Transform Arrow = Link.PuzzleMarker.transform;

                    // Direction to the puzzle is flattened onto the ground plane. If the player
                    // stands exactly over the puzzle, Proximity is 0 and the division produces
                    // NaN.
                    Vector3 v3Player = P.transform.position - Player.transform.position;
                    v3Player = new Vector3(v3Player.x, 0, v3Player.z);
                    float Proximity = v3Player.magnitude;
                    Vector3 PlayerDirNorm = v3Player / Proximity;
                    // The marker sits toward the puzzle at the real distance, but never more than
                    // PuzzleMarkerOffsetMax away. For example, a puzzle 10 units off with a max of
                    // 3 puts the marker 3 units out.
                    float PlayerOffset = Mathf.Clamp(Proximity, 0, PuzzleMarkerOffsetMax);
                    
                    Arrow.position = Player.transform.position + (PlayerOffset * PlayerDirNorm);

                    // Height offset from the floor
                    const float Height = 3;
                    Arrow.position += new Vector3(0, Height, 0);
                    
                    // Pulsing scale over time
                    const float BaseScale = 0.75f;
                    const float ScaleFactor = 0.33f;
                    float Sine = Mathf.Sin(Time.time) * ScaleFactor;
                    // The scale swings between 0.75 × (1 − 0.33) ≈ 0.50 and 0.75 × 1.33 ≈ 1.00,
                    // with a period of about 6.28 seconds.
                    float Final = BaseScale + (BaseScale * Sine);
                    Final = Mathf.Clamp(Final, 0, float.PositiveInfinity);
                    Arrow.localScale = new Vector3(Final, Final, Arrow.localScale.z);
                }

                // Checked after the markers are updated. Ending here blocks the player and closes
                // any open puzzle before the results are written.
                if (GameTimer.Tick())
                {
                    Debug.Log(LOGGER_GAME +" Time has run out.");
                    State = state.EndMenu;
                    Player.ExitPuzzle();
                    Player.State = Player.States.Blocked;
                    Handle.HUD.gameObject.SetActive(false);
                    Handle.MainMenu.gameObject.SetActive(false);
                    Handle.EndMenu.gameObject.SetActive(true);
                    eSys.firstSelectedGameObject = null;
                    eSys.firstSelectedGameObject = EndGamePlayButton.gameObject;
                    EndGamePlayButton.Select();
                    
                    // Check for Highscore
                    SaveHighscore();
                }

                GameHUD.UpdateHUD();

                break;
                
            case state.EndMenu:
            
                if (StatsRuntime.NewHighscoreAchieved)
                {
                    // Highscore Stuff
                }

                if (StatsRuntime.NewComboLevelAchieved)
                {
                    // Highest Combo Stuff
                }

                if (Input.GetKeyDown(KeyCode.Return))
                {
                    // Enter restarts the round. RestartCo switches the state to Restart straight
                    // away, so the coroutine is started only once.
                    StartCoroutine(RestartCo());
                }

                break;

            case state.Restart:
                break;
        }
    }
    
    public static void AddPuzzle(Puzzle P)
    {
        Debug.Log(LOGGER_GAME + "Adding Puzzle (" + P.name + ")");

        // Spawn Puzzle Marker
        SpriteRenderer PuzzleMarker = Instantiate(Handle.PuzzleMarkerAsset, Handle.PuzzleMarkerParent);
        PuzzleMarker.sprite = P.Icon;
        P.IsInteractable = true;
        
        PuzzleLink Link = new PuzzleLink();
        Link.Puzzle = P;
        Link.PuzzleMarker = PuzzleMarker;

        Handle.PuzzleLinks.Add(Link);
    }

    public static void RemovePuzzle(Puzzle P)
    {
        Debug.Log(LOGGER_GAME + "Removing Puzzle (" + P.name + ")");
        for (int i = 0; i < Handle.PuzzleLinks.Count; i++)
        {
            PuzzleLink Link = Handle.PuzzleLinks[i];
            
            if (Link.Puzzle == P)
            {
                // The link is removed and the function returns at once, so changing the list while
                // it is being iterated never affects a later step.
                P.IsInteractable = false;
                Handle.PuzzleLinks.Remove(Link);
                Destroy(Link.PuzzleMarker.gameObject);
                // Score is awarded at the combo level in effect before the increase, so the first
                // solve at combo 1 gives 100 points and the next solve gives 200.
                AwardPuzzleScore(Handle.PuzzleScore);
                IncreaseComboLevel(1);
                GameHUD.UpdateHUD();
                return;
            }
        }   
    }

    public static void IncurComboPenalty()
    {
        // Cut ComboLevel in half on puzzle failure
        StatsRuntime.ComboLevel = Mathf.Clamp(StatsRuntime.ComboLevel / 2, Handle.MinComboLevel, Handle.MaxComboLevel);
        GameHUD.UpdateHUD();
    }

    public static void IncreaseComboLevel(int Value)
    {
        StatsRuntime.ComboLevel = Mathf.Clamp(StatsRuntime.ComboLevel + Value, Handle.MinComboLevel, Handle.MaxComboLevel);
        GameHUD.UpdateHUD();
    }

    public static void AwardPuzzleScore(int Value)
    {
        // Example: a PuzzleScore of 100 at combo 5 gives +500.
        int Earnings = Value * StatsRuntime.ComboLevel;
        StatsRuntime.Score += Earnings;
        FloatingText.Create("+" + Earnings);
        GameHUD.UpdateHUD();
    }

    public static void SaveHighscore()
    {
        Debug.Log(LOGGER_GAME + "Saving Score...");
        // The "new best" flags compare against the saved values before those values are
        // overwritten below. A score equal to the best does not count as new.
        StatsRuntime.NewHighscoreAchieved = StatsRuntime.Score > SaveFile.Highscore;
        StatsRuntime.NewComboLevelAchieved = StatsRuntime.ComboLevel > SaveFile.MaxComboLevel;

        Handle.EndMenuScoreText.text = "Score: " + StatsRuntime.Score;
        Handle.EndMenuComboText.text = "Combo: " + StatsRuntime.ComboLevel;
        // These labels show the previous best values, read before SaveFile is updated.
        Handle.EndMenuHighScoreText.text = "Highest Score: " + SaveFile.Highscore;
        Handle.EndMenuHighComboText.text = "Highest Combo: " + SaveFile.MaxComboLevel;

        Color HighlightColor = new Color(0, 0.75f, 0, 1);

        if (StatsRuntime.NewHighscoreAchieved)
        {
            Handle.EndMenuScoreText.color = HighlightColor;
        }
        else
        {
            Handle.EndMenuScoreText.color = Color.white;
        }

        if (StatsRuntime.NewComboLevelAchieved)
        {
            Handle.EndMenuComboText.color = HighlightColor;
        }
        else
        {
            Handle.EndMenuComboText.color = Color.white;
        }

        SaveFile.Highscore = Mathf.Max(SaveFile.Highscore, StatsRuntime.Score);
        SaveFile.MaxComboLevel = Mathf.Max(SaveFile.MaxComboLevel, StatsRuntime.ComboLevel);
        bool playerHigherScore = StatsRuntime.NewHighscoreAchieved || StatsRuntime.NewComboLevelAchieved;
        Handle.WifeImage.sprite = playerHigherScore ? Handle.WifeGood : Handle.WifeBad;

        string Path = Application.dataPath + FILE_SAVE;
        try
        {
            // Creates the Save folder under the data path when it is missing, so WriteAllText does not
            // fail.
            System.IO.Directory.CreateDirectory(Application.dataPath + "/Save/");

            File.WriteAllText(Path, JsonUtility.ToJson(SaveFile));
        }
        catch (System.Exception e)
        {
            Debug.LogError(LOGGER_GAME + "Couldn't save the score: " + e.Message);
        }
    }

    public static SaveFile LoadHighscore()
    {
        SaveFile Save = new SaveFile();

        Debug.Log(LOGGER_GAME + "Loading Score...");
        string Path = Application.dataPath + FILE_SAVE;

        if (File.Exists(Path))
        {
            try
            {
                // A file that cannot be parsed, or that parses to null, falls back to a zeroed
                // SaveFile. The file on disk is only replaced at the next save.
                Save = JsonUtility.FromJson<SaveFile>(File.ReadAllText(Path));
            }
            catch (System.Exception)
            {
                Save = null;
            }

            if (Save == null)
            {
                Save = new SaveFile();
            }
        }
        else
        {
            Debug.Log("No Saved Score found, creating default file");
            Save.Highscore = 0;
            Save.MaxComboLevel = 0;
        }

        return(Save);
    }

    void ToggleUI()
    {
        HUD.gameObject.SetActive(!HUD.gameObject.activeSelf);
        MainMenu.gameObject.SetActive(!MainMenu.gameObject.activeSelf);
        EndMenu.gameObject.SetActive(!EndMenu.gameObject.activeSelf);
    }

    public void StartGame()
    {
        if (State != state.Restart)
            StartCoroutine(RestartCo());
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
[System.Serializable]
public class PlayerStats
{
    public int Score;
    public int ComboLevel;
    public bool NewHighscoreAchieved;
    public bool NewComboLevelAchieved;
}
[System.Serializable]
public class SaveFile
{
    public int Highscore;
    public int MaxComboLevel;
}
