/*
 * Each frame it moves its object along its facing at forwardSpeed units per second.
 */
using UnityEngine;

public class AIVehicle : MonoBehaviour {

	public bool pulling;
	public float forwardSpeed;

	void Update(){
		transform.position += transform.forward * (forwardSpeed * Time.deltaTime);
	}
}
