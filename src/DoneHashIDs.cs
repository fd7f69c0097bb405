/*
 * An empty MonoBehaviour, which ThirdPersonCharacter passes to DoneAnimatorSetup's constructor.
 */
using UnityEngine;

public class DoneHashIDs : MonoBehaviour
{
}
