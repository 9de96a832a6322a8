using System.Collections;
using UnityEngine;

/// <summary>
/// Singleton for the state of the game: lives, score, which game runs and when it ends.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController instance = null;
    public enum GameType { One, Two }
    public GameType gameType;
    public int lives, score;
    public bool gameEnded, gameIsRunning, isPaused;
    public Transform[] playerPositions;
    private int highscore;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        CallCheckForGameEndCR();
    }

    public void CallCheckForGameEndCR()
    {
        StartCoroutine(CheckForGameEnd());
    }

    IEnumerator CheckForGameEnd()
    {
        // The restarts start this just before they clear gameEnded, so wait a frame first.
        yield return null;
        while (!gameEnded)
        {
            if (lives < 1)
            {
                GameEnd();
            }
            yield return null;
        }
    }

    public void GameEnd()
    {
        gameEnded = true;
        gameIsRunning = false;
        UIManager.instance.gameOverTxt.gameObject.SetActive(true);
        if (score > highscore)
        {
            highscore = score;
            UIManager.instance.newHighscoreTxt.gameObject.SetActive(true);
        }
    }
}
