using UnityEngine;

public class VehicleCollider : MonoBehaviour
{

    public GameObject gameManager;
    public GameObject enterVehicleBtn;
    
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider col)
    {

        
        // Tags sit on the collider's parent; a helicopter's collider is one level deeper, so its
        // grandparent is stored.
        if (col.transform.parent == null) return;
        if (col.transform.parent.tag == "Vehicle")
        {
            gameManager.GetComponent<GameManager>().vehicle = col.transform.parent.gameObject;
            enterVehicleBtn.SetActive(true);
        }
        else if (col.transform.parent.tag == "Helicopter")
        {
            gameManager.GetComponent<GameManager>().vehicle = col.transform.parent.transform.parent.gameObject;
            enterVehicleBtn.SetActive(true);
        }
        
    }


    /// <summary>
    /// Leaving the stored vehicle, or any trigger while none is stored, clears the vehicle and
    /// hides the button.
    /// </summary>
    void OnTriggerExit(Collider col)
    {
        GameObject vehicle = gameManager.GetComponent<GameManager>().vehicle;
        if (vehicle != null && !col.transform.IsChildOf(vehicle.transform)) return;
        gameManager.GetComponent<GameManager>().vehicle = null;
        enterVehicleBtn.SetActive(false);
    }
}
