/*
 * Declares no fields or methods, so it does nothing when attached.
 */
using UnityEngine;

public class DoneSceneFadeInOut : MonoBehaviour
{
}
