/*
 * A data-only camera component whose target transform other scripts set.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour {

	public Transform target;
}
