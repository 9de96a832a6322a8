using UnityEngine;

/// <summary>
/// On each robot. Its 16 forms are the children 0 to 15; one of them is active.
/// </summary>
public class PosController : MonoBehaviour
{
    public int currentActiveRobot;

    public void ActivateRobot(int index)
    {
        transform.GetChild(index).gameObject.SetActive(true);
    }

    public void DeActivateRobot(int index)
    {
        transform.GetChild(index).gameObject.SetActive(false);
    }
}
