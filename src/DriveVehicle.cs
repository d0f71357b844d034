/*
 * An empty marker component that scripts can only find or enable and disable.
 */
using UnityEngine;

public class DriveVehicle : MonoBehaviour {
}
