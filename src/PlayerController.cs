using UnityEngine;

public class PlayerController : MonoBehaviour
{
    // A new game puts the player on the first position.
    public void PositionPlayer(Transform[] positions)
    {
        transform.position = positions[0].position;
    }
}
