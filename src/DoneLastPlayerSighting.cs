using UnityEngine;

/// <summary>
/// The last place the player was seen, shared by every character. resetPosition, far from the
/// level, means the player has not been seen.
/// </summary>
public class DoneLastPlayerSighting : MonoBehaviour
{
    public Vector3 position = new Vector3(1000f, 1000f, 1000f);        // The last global sighting of the player.
    public Vector3 resetPosition = new Vector3(1000f, 1000f, 1000f);   // The default position if the player is not in sight.
}
