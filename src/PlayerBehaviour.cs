/*
 * Holds the player state that other scripts read and set: a weapon toggle, health starting at 100,
 * and the last object collided with. Any collision marks the player grounded, and SomethingInFront
 * casts a one-unit ray from the player along the camera's facing.
 */
using UnityEngine;

public class PlayerBehaviour : MonoBehaviour {

	public bool equippedWeapon;
	public bool grounded;
	public Transform cam;
	public bool not;
	public GameObject collidedWith;
	public Animator playerAnimator;
	public Quaternion rotationAux = Quaternion.identity;
	public int happn;
	public float life = 100;
	public GameObject bloodpar;
	public bool nhn;

	public void EquipWeaponToggle(){
		equippedWeapon = !equippedWeapon;
	}
	public bool SomethingInFront(){
		RaycastHit front;
		return Physics.Raycast(transform.position, cam.forward, out front, 1f);
	}
	void OnCollisionEnter(Collision col){
		collidedWith = col.gameObject;
		grounded = true;
	}
}
