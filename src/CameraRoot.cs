using UnityEngine;

public class CameraRoot : MonoBehaviour {
    public Transform player;
    public Quaternion bodyRotation;
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        // The rig sits one unit above the player.
        Vector3 v = player.position;
        v.y = v.y + 1;
        transform.position = v;
        bodyRotation = player.transform.FindChild("Root_jnt/Hips_jnt/Body_jnt").rotation;
        Quaternion k = bodyRotation;
        // The x and z components come from the rig, and y and w from the body bone.
        k.x = transform.rotation.x;
        k.z = transform.rotation.z;
        
        transform.rotation =k;
	}
}
