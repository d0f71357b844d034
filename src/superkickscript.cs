using UnityEngine;

/// <summary>
/// ropethrowscript only enables it and uses its transform as the kick ray origin.
/// </summary>
public class superkickscript : MonoBehaviour {

	public Animator planimator;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		

	}

}
