using UnityEngine;

/// <summary>
/// A robot on the line. The spawner sets its delay, so the whole line moves at one pace.
/// </summary>
public class RobotController : MonoBehaviour
{
    public float moveDelay;
}
