/*
 * Drives the on-screen state and the start and pause flow, and exposes itself through a static
 * instance that RobotPiece also uses. It listens for RobotChecker results to update the score or
 * count a failure. It shows one of two lights depending on whether the checker is occupied. The
 * two start methods either restart an ended game by resetting GameController, the Spawner and the
 * Pianola, or, when gameEnded is false, start without resetting; either way they start the
 * matching spawn coroutine.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIManager : MonoBehaviour
{
    public static UIManager instance = null;
    public Text scoreTXT;
    public Text[] failedRobotX;
    public int failedRobots;
    public Text gameOverTxt,newHighscoreTxt;
    public Image[] lightsArray;
    public RobotChecker checker;
    public bool canSmoke;
    public Image screenFader;
    public Animator anim;
    public Spawner robotPianola;
    public Pianola pianola;
    private bool gameIsPaused;
    public PlayerController playerController;
    public Text gameTypeTxt;

    public static UIManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Awake assigns the instance, so other scripts can use UIManager.instance once this has run; a
    /// later UIManager replaces it.
    /// </summary>
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The event is static, so the handler is removed in OnDisable to stop a disabled or destroyed
    /// UIManager from still receiving results.
    /// </summary>
    private void OnEnable()
    {
        RobotChecker.OnRobotChecked += CheckRobot;
    }

    private void OnDisable()
    {
        RobotChecker.OnRobotChecked -= CheckRobot;
    }

    private void Update()
    {
        if (checker.isOccupied)
        {
            canSmoke = true;
            lightsArray[0].gameObject.SetActive(true);
            lightsArray[1].gameObject.SetActive(false);
        }
        else
        {
            canSmoke = false;
            lightsArray[1].gameObject.SetActive(true);
            lightsArray[0].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// On success only the text is refreshed from GameController.score. On failure, for example
    /// with lives 1 and failedRobots 2: lives become 0, failedRobotX[2] shows x, failedRobots
    /// becomes 3, and GameEnd is called.
    /// </summary>
    void CheckRobot(bool result)
    {
        if (result == true)
        {
           scoreTXT.text = GameController.instance.score.ToString();         
        }
        else
        {
            GameController.instance.lives--;        
            if (failedRobots>=0)
            {
                failedRobotX[failedRobots].text = "x";
                failedRobots++;
            }
            if(GameController.instance.lives <1)
            {  
                GameController.instance.GameEnd();
            }
        }
    }

   /// <summary>
   /// Setting Time.timeScale to 0 also halts the Spawner coroutines, because WaitForSeconds counts
   /// scaled time.
   /// </summary>
   public void PauseGame()
    {
        if(gameIsPaused==true)
        {
            GameController.instance.isPaused = false;
            gameIsPaused = false;
            Time.timeScale = 1.0f;
        }
        else
        {
            GameController.instance.isPaused = true;
            gameIsPaused = true;
            Time.timeScale = 0.0f;
        }
    }

    public void ClearLivesTxt()
    {
      foreach(var item in failedRobotX)
        {
            item.text = string.Empty;
        }
    }

    /// <summary>
    /// gameType is set before the running check, so it changes even when the call then returns.
    /// </summary>
    public void StartGameOne()
    {
        GameController.instance.gameType = GameController.GameType.One;
        if(GameController.instance.gameIsRunning)
        {
            return;
        }
        if (GameController.instance.gameEnded)
        {
            gameTypeTxt.text = "G1";
            GameController.instance.gameIsRunning = true;
            GameController.instance.CallCheckForGameEndCR();
            GameController.instance.gameEnded = false;
            // The spawn coroutine starts before ClearRobotLine and ResetValues, but it first waits
            // four seconds, so the line and counters are reset before its first spawn.
            robotPianola.CallCrSpawnRobots();
            gameOverTxt.gameObject.SetActive(false);
            if(newHighscoreTxt.gameObject.activeInHierarchy)
            {
                newHighscoreTxt.gameObject.SetActive(false);
            }
            failedRobots = 0;
            ClearLivesTxt();
            robotPianola.ClearRobotLine();
            robotPianola.ResetValues();
            GameController.instance.lives = 3;
            GameController.instance.score = 0;
            scoreTXT.text = GameController.instance.score.ToString();
            playerController.PositionPlayer(GameController.instance.playerPositions);
            pianola.DisableLights();
        }
        else
        {
            // When gameEnded is false nothing is reset: the player is positioned, spawning starts
            // and the fade trigger is set.
            gameTypeTxt.text = "G1";
            GameController.instance.gameIsRunning = true;
            playerController.PositionPlayer(GameController.instance.playerPositions);
            robotPianola.CallCrSpawnRobots();
            GameController.instance.isPaused = false;
            FadeScreen();
        }
    }
    
    public void StartGameTwo()
    {
        GameController.instance.gameType = GameController.GameType.Two;
        if (GameController.instance.gameIsRunning)
        {
            return;
        }
        if (GameController.instance.gameEnded)
        {
            gameTypeTxt.text = "G2";
            GameController.instance.gameIsRunning = true;
            GameController.instance.CallCheckForGameEndCR();
            GameController.instance.gameEnded = false;
            failedRobots = 0;
            if (newHighscoreTxt.gameObject.activeInHierarchy)
            {
                newHighscoreTxt.gameObject.SetActive(false);
            }
            robotPianola.CallCrSpawnRobotsGame2();
            gameOverTxt.gameObject.SetActive(false);
            ClearLivesTxt();
            robotPianola.ClearRobotLine();
            robotPianola.ResetValues();          
            // Pianola's index and map are rewound, and both game-two delays are put back to their
            // starting values, before the lights coroutine is started.
            pianola.index = 0;
            pianola.currentMapIndex = 0;
            GameController.instance.lives = 3;
            GameController.instance.score = 0;
            robotPianola.delayForGameTwoLights = 6.5f;
            robotPianola.delayForGameTwoRobots = 5.0f;
            scoreTXT.text = GameController.instance.score.ToString();
            playerController.PositionPlayer(GameController.instance.playerPositions);
            pianola.DisableLights();
            pianola.CallLightsCR();
        }
        else
        {
            gameTypeTxt.text = "G2";
            GameController.instance.gameIsRunning = true;
            pianola.CallLightsCR();
            robotPianola.CallCrSpawnRobotsGame2();
            GameController.instance.isPaused = false;
            FadeScreen();
        }
    }

    public void FadeScreen()
    {
        anim.SetTrigger("fade");
    }
}
