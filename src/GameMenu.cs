/*
 * Drives the in-game pause menu and HUD. Once play has started, Escape opens the pause menu;
 * otherwise the level name and game score are refreshed every frame. Buttons resume, leave to the
 * main menu, return to the hub, quit, toggle damping, and show or hide the colour manual. The info
 * panel follows GroundProperties.displayInfo, and its text comes from SetInfoText.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameMenu : MonoBehaviour
{
    public static bool countTheLevel;
    public static bool infoDisplay;
    public bool gameMenuOn = true;
    public Canvas inGameMenuCanvas;
    public GameObject displayedInfoPanel;
    public Text infoText;
    public Text[] manualTexts;
    public Canvas inGameHudCanvas;
    public RawImage colorGUI;
    public Button closeColorHelp;
    public Text closeColorText;
    public Text levelGUI;
    public Text gameScoreGUI;
    public static string infoString;
    private int gameScore;
    public bool gameMenuRequired;
    public GameObject gameMaster;

    // Use this for initialization
    void Start()
    {
    }
    public void OnGameContinue()
    {
        gameMenuRequired = false;
        inGameMenuCanvas.enabled = false;
        inGameHudCanvas.enabled = true;
    }
    /// <summary>
    /// Clears countTheLevel and sets gameMenuOn, so Escape stops opening the pause menu, and zeroes
    /// the total game score.
    /// </summary>
    public void OnMenuExit()
    {
        countTheLevel = false;
        gameMenuOn = true;
        SceneManager.LoadScene("_Menu");
        Destroy(gameMaster);
        ScoreAddit.gameScore = 0;
    }
    /// <summary>
    /// The hub is scene "00" with type 'H', which SetLevelName shows as " Hub ".
    /// </summary>
    public void OnHubExit()
    {
        GameMaster.levelCount = 0;
        GameMaster.levelType = 'H';
        SceneManager.LoadScene("00");
    }
    public void OnGameQuit()
    {
        Application.Quit();
    }
    public void OnToggleDamp()
    {
        if (PlayerControl.dampingOn)
        {
            PlayerControl.dampingOn = false;
        }
        else
        {
            PlayerControl.dampingOn = true;
        }
    }
    public void OnCloseGUI()
    {
        // Shows or hides the colour chart and every manual text together, and swaps the button
        // caption between Manual and Close.
        if (colorGUI.enabled)
        {
            colorGUI.enabled = false;
            closeColorText.text = "Manual";
            for (int i = 0; i < manualTexts.Length; i++)
            {
                manualTexts[i].enabled = false;
            }
        }
        else
        {
            colorGUI.enabled = true;
            closeColorText.text = "Close";

            for (int i = 0; i < manualTexts.Length; i++)
            {
                manualTexts[i].enabled = true;
            }
        }
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !gameMenuOn)
        {
            gameMenuRequired = true;
        }

        // While the pause menu is open, the HUD score and level text are not refreshed.
        if (gameMenuRequired == true && !gameMenuOn)
        {
            inGameMenuCanvas.enabled = true;
            inGameHudCanvas.enabled = false;
        }
        else
        {
            gameScore = ScoreAddit.gameScore;
            SetLevelName(GameMaster.levelCount, GameMaster.levelType);
            gameScoreGUI.text = "Game Score: " + gameScore;
        }

        // countTheLevel is set by MenuManager.MGPlay, so the pause menu only becomes reachable
        // after play starts.
        if (countTheLevel)
        {
            gameMenuOn = false;
        }

        if (!gameMenuOn && !gameMenuRequired && countTheLevel)
        {
            inGameHudCanvas.enabled = true;
        }

        if (GroundProperties.displayInfo)
        {
            infoText.text = infoString;
            displayedInfoPanel.SetActive(true);
        }
        else
        {
            displayedInfoPanel.SetActive(false);
        }
    }
    public static void SetInfoText(string text)
    {
        // The placeholder is replaced at once by the given text.
        infoString = "loading...";
        infoString = text;
    }

    void SetLevelName(int levelIndex, char levelType)
    {
        // Any other type leaves the previous label in place.
        switch (levelType)
        {
            case 'N':
                levelGUI.text = "Normal level: " + levelIndex + " / " + GameMaster.easyLevelAmount;
                break;
            case 'G':
                levelGUI.text = "Gravity level: " + levelIndex + " / " + GameMaster.gravityLevelAmount;
                break;
            case 'H':
                levelGUI.text = " Hub ";
                break;
        }
    }
}
