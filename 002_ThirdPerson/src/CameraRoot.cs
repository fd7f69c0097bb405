using UnityEngine;

public class CameraRoot : MonoBehaviour {
    public Transform player;
    public Quaternion bodyRotation;
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        // The position is copied before the player is raised, so the rig sits one unit lower.
        transform.position = player.position;
        Vector3 v = player.position;
        v.y = v.y + 1;
        player.position = v;
        bodyRotation = player.transform.FindChild("Root_jnt/Hips_jnt/Body_jnt").rotation;
        Quaternion k = bodyRotation;
        // The x and z components come from the rig, and y and w from the body bone.
        k.x = transform.rotation.x;
        k.z = transform.rotation.z;
        
        transform.rotation =k;
	}
}
