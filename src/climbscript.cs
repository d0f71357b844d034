/*
 * A data-only component linking a climbing character to its followclimb object.
 */
using UnityEngine;

public class climbscript : MonoBehaviour {

	public GameObject followclimb;
}
