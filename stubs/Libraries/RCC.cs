// Replacement for the outside car controller package: RCCCarControllerV2 (AI flag, control flag and
// the engine that KillOrStartEngine stops or starts) and RCCCarCamera (the car it follows and its
// placement values). Neither drives nor films anything.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
	public bool isAi;
	public bool canControl;
	public bool engineRunning;

	// 0 stops the engine, 1 starts it.
	public void KillOrStartEngine(int start)
	{
		engineRunning = start == 1;
	}
}

public class RCCCarCamera : MonoBehaviour
{
	public Transform playerCar;
	public float distance;
	public float height;
	public float heightOffset;
}
