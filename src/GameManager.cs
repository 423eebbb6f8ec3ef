/*
 * Runs the level's state machine, screens and saved progress. Start sets the static Instance,
 * restores the current level, ended level and score from PlayerPrefs, clears stars and enters
 * Play, which picks the night's characters by level. Win clamps and stores the star count per
 * level, and every scene-loading method writes the player data and resets the time scale before
 * loading.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    #region Public classes

    public enum GameState { Play, Pause, Win, Lose }

    [System.Serializable]
    public struct PlayerData
    {
        public int LevelCurrent;
        public int LevelEnded;
        public int LevelMax;
        public int Score;
        public int Star;
    }

    #endregion

    #region Public variables

    public GameObject screenGame;
    public GameObject screenPause;
    public GameObject screenWin;
    public GameObject screenLose;
    public GameState gameState;

    /// <summary>
    /// Assigned in Start rather than Awake, so other scripts reading it during their own Awake see
    /// null.
    /// </summary>
    public static GameManager Instance = null;

    public PlayerData playerInfo;

    public GameObject PauseButton;
    public Sprite[] star;

    [Header("nightChanging")]
    public GameObject[] animatronics;
    public GameObject[] humans;

    #endregion

    #region Main methods
    /// <summary>
    /// Hides every animatronic and human, then shows one group: levels 0 and 1 show the
    /// animatronics, 2 and 3 the humans, and any other level shows neither.
    /// </summary>
    private void NightChanging()
    {
        foreach (var item in animatronics)
        {
            item.SetActive(false);
        }

        foreach (var item in humans)
        {
            item.SetActive(false);
        }

        switch (playerInfo.LevelCurrent)
        {
            case 0:
            case 1:
                foreach (var item in animatronics)
                {
                    item.SetActive(true);
                }

                break;
            case 2:
            case 3:
                foreach (var item in humans)
                {
                    item.SetActive(true);
                }
                break;
            default:
                break;
        }
    }

    void Start()
    {
        Instance = this;
        LoadPlayerData();

        // Star is not loaded from PlayerPrefs, so each run of the level counts stars from zero.
        playerInfo.Star = 0;

        //start
        ChangeState("Play");
    }

    void Update()
    {
        switch (gameState)
        {
            case GameState.Play:
                break;
            case GameState.Pause:
            case GameState.Win:
            case GameState.Lose:
            default:
                break;
        }
    }
    #endregion

    #region Additional methods

    /// <summary>
    /// Unknown names only log a warning and leave the state unchanged. Only Play and Pause change
    /// Time.timeScale; Win and Lose keep the current scale.
    /// </summary>
    public void ChangeState(string state)
    {
        Debug.Log("Switch game state to " + state);
        switch (state)
        {
            case "Play":
                NightChanging();
                gameState = GameState.Play;
                Time.timeScale = 1.0f;
                break;

            case "Pause":
                gameState = GameState.Pause;
                Time.timeScale = 0.0f;
                break;

            case "Win":
                gameState = GameState.Win;
                break;

            case "Lose":
                // screenLose is not shown here; Lose() does that.
                gameState = GameState.Lose;
                PauseButton.SetActive(false);
                screenGame.SetActive(false);
                break;

            default:
                Debug.LogWarning("STATE NOT FOUND!");
                break;
        }
    }

    public void LevelRestart()
    {
        // GetInt returns 0 when the Save key is missing, so without a saved flag the game mode is
        // reset to 0.
        if (PlayerPrefs.GetInt("Save") == 0)
            PlayerPrefs.SetInt("gamemode", 0);

        SavePlayerData();
        // Time.timeScale is global and survives a scene load, so a restart from pause would
        // otherwise start frozen.
        Time.timeScale = 1.0f;
        Application.LoadLevel(1);

        PlayerPrefs.DeleteKey("Save");
        LANRIDORFlurry.Instance.pSetEventStr("Replay Level " + PlayerPrefs.GetInt("gamemode", 0));
    }

    public void NextLvl()
    {
        SavePlayerData();
        Time.timeScale = 1.0f;
        Application.LoadLevel(1);
        PlayerPrefs.DeleteKey("Save");
    }

    public void LoadMenu()
    {
        if (PlayerPrefs.GetInt("Save") == 0)
            PlayerPrefs.SetInt("gamemode", 0);

        // LoadMenu and LoadMenulLevel differ only in the param_level value written before loading
        // scene 0: 0 here, 1 there.
        PlayerPrefs.SetInt("param_level", 0);

        SavePlayerData();
        Time.timeScale = 1.0f;
        Application.LoadLevel(0);
    }

    public void LoadMenulLevel()
    {
        PlayerPrefs.SetInt("param_level", 1);

        if (PlayerPrefs.GetInt("Save") == 0)
            PlayerPrefs.SetInt("gamemode", 0);

        SavePlayerData();
        Time.timeScale = 1.0f;
        Application.LoadLevel(0);
    }

    public void Lose()
    {
        Debug.Log("Lose");
        screenGame.SetActive(false);
        screenLose.SetActive(true);
    }

    public void Win()
    {
        Debug.Log("Win " + playerInfo.Star + " stars");
        screenGame.SetActive(false);
        screenWin.SetActive(true);
        // Clamped to 0..3 because it indexes the star sprites, which therefore need at least four
        // entries; for example 5 collected stars becomes 3 and shows star[3].
        playerInfo.Star = Mathf.Clamp(playerInfo.Star, 0, 3);
        SetLevelStar(playerInfo.Star);

        // LevelEnded is raised only in memory; it reaches PlayerPrefs when a later scene-loading
        // method calls SavePlayerData.
        if (playerInfo.LevelCurrent > playerInfo.LevelEnded)
        {
            playerInfo.LevelEnded = playerInfo.LevelCurrent;
        }

        screenWin.transform.Find("Image").GetComponent<Image>().sprite = star[playerInfo.Star];
    }

    #endregion

    #region Data saving

    /// <summary>
    /// Each field is read only if its key exists, so on first launch the inspector values stay in
    /// place.
    /// </summary>
    private void LoadPlayerData()
    {
        if(PlayerPrefs.HasKey("LevelCurrent"))
            playerInfo.LevelCurrent = PlayerPrefs.GetInt("LevelCurrent");
        if (PlayerPrefs.HasKey("LevelEnded"))
            playerInfo.LevelEnded = PlayerPrefs.GetInt("LevelEnded");
        if (PlayerPrefs.HasKey("Score"))
            playerInfo.Score = PlayerPrefs.GetInt("Score");
    }

    private void SavePlayerData()
    {
        PlayerPrefs.SetInt("LevelCurrent", playerInfo.LevelCurrent);
        PlayerPrefs.SetInt("LevelEnded", playerInfo.LevelEnded);
        PlayerPrefs.SetInt("Score", playerInfo.Score);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns the stars saved under the key lvl plus the current level, for example lvl2, or 0 if
    /// none are stored.
    /// </summary>
    private int GetLevelStar()
    {
        int star = 0;
        string lvltxt = "lvl";
        lvltxt += playerInfo.LevelCurrent.ToString();

        if (PlayerPrefs.HasKey(lvltxt))
        {
            star = PlayerPrefs.GetInt(lvltxt);
        }

        return star;
    }

    /// <summary>
    /// Keeps the best result: with lvl2 holding 2, a new 3 overwrites it and a new 1 is ignored.
    /// Unlike SavePlayerData it does not call PlayerPrefs.Save.
    /// </summary>
    private void SetLevelStar(int stars)
    {
        int star = 0;
        string lvltxt = "lvl";
        lvltxt += playerInfo.LevelCurrent.ToString();

        if (PlayerPrefs.HasKey(lvltxt))
        {
            star = PlayerPrefs.GetInt(lvltxt);
            if (star < stars)
            {
                PlayerPrefs.SetInt(lvltxt, stars);
                Debug.Log("saved stars: ");
                Debug.Log(stars);
            }

        }
        else
        {
            PlayerPrefs.SetInt(lvltxt, stars);
            Debug.Log("saved stars: ");
            Debug.Log(stars);
        }
    }

    #endregion
}
