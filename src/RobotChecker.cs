using System;
using UnityEngine;

/// <summary>
/// End of the line. A finished robot (form 8 or 15, the ends of RobotPiece's tables) passes and
/// scores; the result goes out through OnRobotChecked.
/// </summary>
public class RobotChecker : MonoBehaviour
{
    public bool isOccupied;
    public static event Action<bool> OnRobotChecked;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "RobotPosition")
        {
            isOccupied = true;
            int form = collision.GetComponent<PosController>().currentActiveRobot;
            bool passed = form == 8 || form == 15;
            if (passed)
            {
                GameController.instance.score++;
            }
            OnRobotChecked?.Invoke(passed);
        }
    }

    // The checked robot leaves the line.
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "RobotPosition")
        {
            isOccupied = false;
            UIManager.instance.robotPianola.activeRobots.Remove(collision.GetComponent<RobotController>());
            Destroy(collision.gameObject);
        }
    }
}
