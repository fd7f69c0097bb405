/*
 * Makes a trigger zone that brakes AI cars inside it. Entering Vehicle colliders fill four ID
 * slots, and FixedUpdate picks the first filled slot as currentVehicle. While more than one
 * vehicle is counted, any other AICarScript car is held with maxBreakTorque. The current car, and
 * every police car, brakes with midBreakTorque above minCarSpeed and is released below it. Exit
 * clears the car's slot and releases its brakes.
 */
using System;
using UnityEngine;

[Serializable]
public class BreakingSector : MonoBehaviour
{
    /// <summary>
    /// Brake torque that holds a waiting AICarScript car still.
    /// </summary>
    public float maxBreakTorque;
    /// <summary>
    /// Brake torque used to slow a car that is allowed through.
    /// </summary>
    public float midBreakTorque;
    /// <summary>
    /// Speed, in the cars' own currentSpeed units, below which the sector releases a car's brakes.
    /// </summary>
    public float minCarSpeed;
    /// <summary>
    /// Counts enter and exit events for colliders tagged Vehicle, so a car with several such
    /// colliders is counted more than once. The slots hold the ID of the car, the collider's
    /// parent, so its colliders all match it.
    /// </summary>
    public float vehicleCount;
    /// <summary>
    /// Instance ID of the car allowed through; 0 means none is chosen.
    /// </summary>
    public int currentVehicle;
    public int currentVehicle1;
    public int currentVehicle2;
    public int currentVehicle3;
    public int currentVehicle4;
    /// <summary>
    /// If every slot is empty, currentVehicle keeps its previous value, which exit handling has set
    /// to 0.
    /// </summary>
    public virtual void FixedUpdate()
    {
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

    /// <summary>
    /// Each entry fills the first empty slot, even if the same car already holds one. A fifth entry
    /// gets no slot but is still counted. The collider must have a parent.
    /// </summary>
    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Vehicle")
        {
            this.vehicleCount += 1;
            if (this.currentVehicle1 == 0)
                this.currentVehicle1 = other.transform.parent.gameObject.GetInstanceID();
            else if (this.currentVehicle2 == 0)
                this.currentVehicle2 = other.transform.parent.gameObject.GetInstanceID();
            else if (this.currentVehicle3 == 0)
                this.currentVehicle3 = other.transform.parent.gameObject.GetInstanceID();
            else if (this.currentVehicle4 == 0)
                this.currentVehicle4 = other.transform.parent.gameObject.GetInstanceID();
        }
    }

    /// <summary>
    /// Runs for each Vehicle collider whose parent is also tagged Vehicle. For example, with
    /// minCarSpeed 20, a speed of 35 applies midBreakTorque and sets inSector so Move stops
    /// driving. A speed of 15 releases the brakes and inSector, so Move drives again.
    /// </summary>
    public virtual void OnTriggerStay(Collider other)
    {
        if (other.tag == "Vehicle" && other.transform.parent.tag == "Vehicle")
        {
            GameObject vehicle = other.transform.parent.gameObject;
            if (vehicle.GetComponent<AICarScript>())
            {
                float speed = vehicle.GetComponent<AICarScript>().currentSpeed;
                // Only a car other than the current one is held, and only while more than one
                // vehicle is counted.
                if (this.vehicleCount > 1 && this.currentVehicle != vehicle.GetInstanceID())
                {
                    vehicle.GetComponent<AICarScript>().inSector = true;
                    vehicle.GetComponent<AICarScript>().wheelRR.brakeTorque = this.maxBreakTorque;
                    vehicle.GetComponent<AICarScript>().wheelRL.brakeTorque = this.maxBreakTorque;
                    vehicle.GetComponent<AICarScript>().isBreaking = true;
                }
                else
                {
                    if (speed < this.minCarSpeed)
                    {
                        vehicle.GetComponent<AICarScript>().inSector = false;
                        vehicle.GetComponent<AICarScript>().wheelRR.brakeTorque = 0;
                        vehicle.GetComponent<AICarScript>().wheelRL.brakeTorque = 0;
                    }
                    else
                    {
                        vehicle.GetComponent<AICarScript>().inSector = true;
                        vehicle.GetComponent<AICarScript>().wheelRR.brakeTorque = this.midBreakTorque;
                        vehicle.GetComponent<AICarScript>().wheelRL.brakeTorque = this.midBreakTorque;
                    }

                    // isBreaking is left unchanged while the car is reversing.
                    if (!vehicle.GetComponent<AICarScript>().reversing)
                        vehicle.GetComponent<AICarScript>().isBreaking = true;
                }
            }
            else if (vehicle.GetComponent<AIPoliceCarScript>())
            {
                float speed = vehicle.GetComponent<AIPoliceCarScript>().currentSpeed;
                if (speed < this.minCarSpeed)
                {
                    vehicle.GetComponent<AIPoliceCarScript>().inSector = false;
                    vehicle.GetComponent<AIPoliceCarScript>().wheelRR.brakeTorque = 0;
                    vehicle.GetComponent<AIPoliceCarScript>().wheelRL.brakeTorque = 0;
                }
                else
                {
                    vehicle.GetComponent<AIPoliceCarScript>().inSector = true;
                    vehicle.GetComponent<AIPoliceCarScript>().wheelRR.brakeTorque = this.midBreakTorque;
                    vehicle.GetComponent<AIPoliceCarScript>().wheelRL.brakeTorque = this.midBreakTorque;
                }

                if (!vehicle.GetComponent<AIPoliceCarScript>().reversing)
                    vehicle.GetComponent<AIPoliceCarScript>().isBreaking = true;
            }
        }
    }

    public virtual void OnTriggerExit(Collider other)
    {
        if (other.tag == "Vehicle")
        {
            this.vehicleCount -= 1;
            // The first slot that holds the leaving car is cleared, and currentVehicle is reset to
            // zero until FixedUpdate picks it again from the slots.
            int leavingVehicle = other.transform.parent.gameObject.GetInstanceID();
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

            // The leaving car's brakes and sector flags are released even if other cars remain
            // inside.
            if (other.transform.parent.tag == "Vehicle")
            {
                GameObject vehicle = other.transform.parent.gameObject;
                if (vehicle.GetComponent<AICarScript>())
                {
                    vehicle.GetComponent<AICarScript>().inSector = false;
                    vehicle.GetComponent<AICarScript>().wheelRR.brakeTorque = 0;
                    vehicle.GetComponent<AICarScript>().wheelRL.brakeTorque = 0;
                    vehicle.GetComponent<AICarScript>().isBreaking = false;
                }
                else if (vehicle.GetComponent<AIPoliceCarScript>())
                {
                    vehicle.GetComponent<AIPoliceCarScript>().inSector = false;
                    vehicle.GetComponent<AIPoliceCarScript>().wheelRR.brakeTorque = 0;
                    vehicle.GetComponent<AIPoliceCarScript>().wheelRL.brakeTorque = 0;
                    vehicle.GetComponent<AIPoliceCarScript>().isBreaking = false;
                }
            }
        }
    }
}
