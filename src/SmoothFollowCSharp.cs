/*
 * Third-person follow camera driven in LateUpdate. While the player is alive it targets
 * playerTarget2 and sits 4.5 units behind the target's yaw, at a height that is eased toward the
 * target. Horizontal placement snaps every frame. While a grenade throw is active it stops moving.
 * Once the player is dead it stays in place and turns toward the spawned ragdoll's head joint.
 */
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Follow CSharp")]

public class SmoothFollowCSharp : MonoBehaviour {

	public Transform target;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightOffset = 1.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;

	public GameObject player;
	public GameObject deadPlayer;

	public Transform playerTarget1;
	public Transform playerTarget2;

	public int cameraPosition = 1;


	public ThirdPersonShooter thirdPersonShooter;


	// Use this for initialization
	void Start () {

		cameraPosition = 1;
		target = playerTarget1;



		thirdPersonShooter = player.GetComponent<ThirdPersonShooter> ();
	}

	// Update is called once per frame
	void LateUpdate () {

		if (!GameManager.playerDead)
		{
			target = playerTarget2;

			//Zoom out the camera gradually to show the player again
			if (target.root.tag == "Player" && !GameManager.playerDead)
			{
			}
			else
			{
				heightDamping = 2.0f;
				
				height += 10.0f * Time.deltaTime;
				
			}

			distance = 4.5f;

			// During a grenade throw the whole placement is skipped, so the camera stays frozen
			// where it was.
			if (!player.GetComponent<ThirdPersonShooter>().grenadeThrow)
			{
				float wantedRotationAngle = target.eulerAngles.y;
				float wantedHeight = target.position.y + height;

				float currentRotationAngle = transform.eulerAngles.y;
				float currentHeight = transform.position.y;

				// Here t is 3 × deltaTime, about 0.05 at 60 fps, so each frame closes about 5% of
				// the yaw gap. LerpAngle takes the short way across 0/360.
				currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

				currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);

				var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);

				transform.position = target.position;

				// With a yaw of 90°, forward is +x, so the camera ends up at target.x − 4.5 with
				// the same z.
				transform.position -= currentRotation * Vector3.forward * distance;

				// Only the height is smoothed; this overwrites the y set by the snap above.
				transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

				transform.LookAt (target);
			}

		}
		else
		{
			if (GameObject.Find("PlayerRagdoll(Clone)"))
			{
				// The ragdoll is found by its clone name, then its head joint is found by a fixed
				// bone path.
				target = GameObject.Find("PlayerRagdoll(Clone)").transform.FindChild("Root_jnt/Hips_jnt/Body_jnt/Spine_jnt/Head_jnt").transform;

				transform.LookAt (target);
			}
		}
	}

	/// <summary>
	/// Cycles the value 1 → 2 → 3 → 1. Any other value is left unchanged.
	/// </summary>
	public void CameraPositionChange()
	{
		if (cameraPosition == 1)
		{
			cameraPosition = 2;
		}
		else if (cameraPosition == 2)
		{
			cameraPosition = 3;
		}
		else if (cameraPosition == 3)
		{
			cameraPosition = 1;
		}


	}

}
