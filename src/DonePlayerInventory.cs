/*
 * Holds a single flag recording whether the player carries a key.
 */
using UnityEngine;

public class DonePlayerInventory : MonoBehaviour
{
    public bool hasKey;
}
