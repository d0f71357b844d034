/*
 * A data-only component holding a die flag and a character's root transform.
 */
using UnityEngine;

public class AICharacterControl : MonoBehaviour {

	public bool die;
	public Transform playerRoot;
}
