/*
 * carblast shows the blast object, which the scene creates inactive under the police car.
 */
using UnityEngine;

public class polisechasescript : MonoBehaviour {

	public GameObject blast;

	public void carblast(){
		blast.SetActive(true);
	}
}
