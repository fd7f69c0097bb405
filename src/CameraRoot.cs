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
        Vector3 position = player.position;
        position.y = position.y + 1;
        transform.position = position;
        bodyRotation = player.transform.FindChild("Root_jnt/Hips_jnt/Body_jnt").rotation;
        Quaternion rotation = bodyRotation;
        // The x and z components come from the rig, and y and w from the body bone.
        rotation.x = transform.rotation.x;
        rotation.z = transform.rotation.z;
        
        transform.rotation =rotation;
	}
}
