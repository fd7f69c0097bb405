#pragma warning disable 108,114
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

/// <summary>
/// Trigger zone that brakes AI cars inside it. Only the vehicle in currentVehicle may roll through
/// slowly; the others get full braking.
/// </summary>
[Serializable]
public class BreakingSector : MonoBehaviour
{
    public float maxBreakTorque;
    public float midBreakTorque;
    public float minCarSpeed;
    /// <summary>
    /// Counts enter and exit events for colliders tagged Vehicle, so a car with several such
    /// colliders is counted more than once. The slots hold the ID of the car, the collider's
    /// parent, so its colliders all match it.
    /// </summary>
    public float vehicleCount;
    public int currentVehicle;
    public int currentVehicle1;
    public int currentVehicle2;
    public int currentVehicle3;
    public int currentVehicle4;
    public virtual void FixedUpdate()
    {
        // currentVehicle is the first nonzero slot in the order 1 to 4. A zero slot means empty,
        // which works because instance IDs are nonzero.
        if (this.vehicleCount > 0)
        {
            if (this.currentVehicle1 != 0)
                this.currentVehicle = this.currentVehicle1;
            else if (this.currentVehicle2 != 0)
                this.currentVehicle = this.currentVehicle2;
            else if (this.currentVehicle3 != 0)
                this.currentVehicle = this.currentVehicle3;
            else if (this.currentVehicle4 != 0)
                this.currentVehicle = this.currentVehicle4;
        }
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (((Component) other).tag == "Vehicle")
        {
            this.vehicleCount += 1;
            // Only four slots exist; a fifth vehicle is counted but never given a slot, so it can
            // never become currentVehicle.
            if (this.currentVehicle1 == 0)
                this.currentVehicle1 = ((GameObject) ((Component) other).transform.parent.gameObject).GetInstanceID();
            else if (this.currentVehicle2 == 0)
                this.currentVehicle2 = ((GameObject) ((Component) other).transform.parent.gameObject).GetInstanceID();
            else if (this.currentVehicle3 == 0)
                this.currentVehicle3 = ((GameObject) ((Component) other).transform.parent.gameObject).GetInstanceID();
            else if (this.currentVehicle4 == 0)
                this.currentVehicle4 = ((GameObject) ((Component) other).transform.parent.gameObject).GetInstanceID();
        }
    }

    public virtual void OnTriggerStay(Collider other)
    {
        // The Vehicle tag is checked on both the collider and its parent, because the script sits
        // on the parent object.
        if (((Component) other).tag == "Vehicle" && ((Component) ((Component) other).transform.parent).tag == "Vehicle")
        {
            GameObject vehicle = ((Component) other).transform.parent.gameObject;
            if ((bool) ((AICarScript) ((AICarScript) vehicle.GetComponent(typeof(AICarScript)))))
            {
                float speed = ((AICarScript) ((AICarScript) vehicle.GetComponent(typeof(AICarScript)))).currentSpeed;
                // When several cars are inside, every car except currentVehicle is held with
                // maxBreakTorque.
                if (this.vehicleCount > 1 && this.currentVehicle != vehicle.GetInstanceID())
                {
                    ((AICarScript) ((AICarScript) vehicle.GetComponent(typeof(AICarScript)))).inSector = true;
                    ((AICarScript) ((AICarScript) vehicle.GetComponent(typeof(AICarScript)))).wheelRR.brakeTorque = this.maxBreakTorque;
                    ((AICarScript) ((AICarScript) vehicle.GetComponent(typeof(AICarScript)))).wheelRL.brakeTorque = this.maxBreakTorque;
                    ((AICarScript) ((AICarScript) vehicle.GetComponent(typeof(AICarScript)))).isBreaking = true;
                }
                else
                {
                    // Below minCarSpeed the brakes are released so the car creeps on; above it,
                    // midBreakTorque slows it.
                    if (speed < this.minCarSpeed)
                    {
                        ((AICarScript) ((AICarScript) vehicle.GetComponent(typeof(AICarScript)))).inSector = false;
                        ((AICarScript) ((AICarScript) vehicle.GetComponent(typeof(AICarScript)))).wheelRR.brakeTorque = 0;
                        ((AICarScript) ((AICarScript) vehicle.GetComponent(typeof(AICarScript)))).wheelRL.brakeTorque = 0;
                    }
                    else
                    {
                        ((AICarScript) ((AICarScript) vehicle.GetComponent(typeof(AICarScript)))).inSector = true;
                        ((AICarScript) ((AICarScript) vehicle.GetComponent(typeof(AICarScript)))).wheelRR.brakeTorque = this.midBreakTorque;
                        ((AICarScript) ((AICarScript) vehicle.GetComponent(typeof(AICarScript)))).wheelRL.brakeTorque = this.midBreakTorque;
                    }

                    if (!((AICarScript) ((AICarScript) vehicle.GetComponent(typeof(AICarScript)))).reversing)
                        ((AICarScript) ((AICarScript) vehicle.GetComponent(typeof(AICarScript)))).isBreaking = true;
                }
            }
            else if ((bool) ((AIPoliceCarScript) ((AIPoliceCarScript) vehicle.GetComponent(typeof(AIPoliceCarScript)))))
            {
                float speed = ((AIPoliceCarScript) ((AIPoliceCarScript) vehicle.GetComponent(typeof(AIPoliceCarScript)))).currentSpeed;
                if (speed < this.minCarSpeed)
                {
                    ((AIPoliceCarScript) ((AIPoliceCarScript) vehicle.GetComponent(typeof(AIPoliceCarScript)))).inSector = false;
                    ((AIPoliceCarScript) ((AIPoliceCarScript) vehicle.GetComponent(typeof(AIPoliceCarScript)))).wheelRR.brakeTorque = 0;
                    ((AIPoliceCarScript) ((AIPoliceCarScript) vehicle.GetComponent(typeof(AIPoliceCarScript)))).wheelRL.brakeTorque = 0;
                }
                else
                {
                    ((AIPoliceCarScript) ((AIPoliceCarScript) vehicle.GetComponent(typeof(AIPoliceCarScript)))).inSector = true;
                    ((AIPoliceCarScript) ((AIPoliceCarScript) vehicle.GetComponent(typeof(AIPoliceCarScript)))).wheelRR.brakeTorque = this.midBreakTorque;
                    ((AIPoliceCarScript) ((AIPoliceCarScript) vehicle.GetComponent(typeof(AIPoliceCarScript)))).wheelRL.brakeTorque = this.midBreakTorque;
                }

                if (!((AIPoliceCarScript) ((AIPoliceCarScript) vehicle.GetComponent(typeof(AIPoliceCarScript)))).reversing)
                    ((AIPoliceCarScript) ((AIPoliceCarScript) vehicle.GetComponent(typeof(AIPoliceCarScript)))).isBreaking = true;
            }
        }
    }

    public virtual void OnTriggerExit(Collider other)
    {
        if (((Component) other).tag == "Vehicle")
        {
            this.vehicleCount -= 1;
            // The first slot that holds the leaving car is cleared, and currentVehicle is reset to
            // zero until FixedUpdate picks it again from the slots.
            int leavingVehicle = ((GameObject) ((Component) other).transform.parent.gameObject).GetInstanceID();
            if (this.currentVehicle1 == leavingVehicle)
            {
                this.currentVehicle = 0;
                this.currentVehicle1 = 0;
            }
            else if (this.currentVehicle2 == leavingVehicle)
            {
                this.currentVehicle = 0;
                this.currentVehicle2 = 0;
            }
            else if (this.currentVehicle3 == leavingVehicle)
            {
                this.currentVehicle = 0;
                this.currentVehicle3 = 0;
            }
            else if (this.currentVehicle4 == leavingVehicle)
            {
                this.currentVehicle = 0;
                this.currentVehicle4 = 0;
            }

            // Leaving the zone releases all braking that this sector set.
            if (((Component) ((Component) other).transform.parent).tag == "Vehicle")
            {
                GameObject vehicle = ((Component) other).transform.parent.gameObject;
                if ((bool) ((AICarScript) ((AICarScript) vehicle.GetComponent(typeof(AICarScript)))))
                {
                    ((AICarScript) ((AICarScript) vehicle.GetComponent(typeof(AICarScript)))).inSector = false;
                    ((AICarScript) ((AICarScript) vehicle.GetComponent(typeof(AICarScript)))).wheelRR.brakeTorque = 0;
                    ((AICarScript) ((AICarScript) vehicle.GetComponent(typeof(AICarScript)))).wheelRL.brakeTorque = 0;
                    ((AICarScript) ((AICarScript) vehicle.GetComponent(typeof(AICarScript)))).isBreaking = false;
                }
                else if ((bool) ((AIPoliceCarScript) ((AIPoliceCarScript) vehicle.GetComponent(typeof(AIPoliceCarScript)))))
                {
                    ((AIPoliceCarScript) ((AIPoliceCarScript) vehicle.GetComponent(typeof(AIPoliceCarScript)))).inSector = false;
                    ((AIPoliceCarScript) ((AIPoliceCarScript) vehicle.GetComponent(typeof(AIPoliceCarScript)))).wheelRR.brakeTorque = 0;
                    ((AIPoliceCarScript) ((AIPoliceCarScript) vehicle.GetComponent(typeof(AIPoliceCarScript)))).wheelRL.brakeTorque = 0;
                    ((AIPoliceCarScript) ((AIPoliceCarScript) vehicle.GetComponent(typeof(AIPoliceCarScript)))).isBreaking = false;
                }
            }
        }
    }
}
