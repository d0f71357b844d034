using UnityEngine;

public class streetlightscript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Hit by a vehicle, the light becomes physical and gets a small push 0.1 s later.
	/// </summary>
	void OnCollisionEnter(Collision col){
		if(col.gameObject.tag == "Vehicle"){
			gameObject.GetComponent<Rigidbody>().isKinematic = false;
			Invoke("haij", 0.1f);
		}
	}
	public void haij(){
		gameObject.GetComponent<Rigidbody>().AddForce(1,1,1);
	}
}
