using UnityEngine;

public class switchmodelscript : MonoBehaviour {

	public GameObject hone;
	public GameObject htwo;

    // Use this for initialization
    void Start () {
		
	}
    
    // Update is called once per frame
    void Update () {
		
	}

	/// <summary>
	/// Swaps hone for htwo, then swaps back after 3 s. Calling this again before then queues
	/// another swap back.
	/// </summary>
	public void hones(){
		hone.SetActive(false);
		htwo.SetActive(true);
		Invoke("htwos", 3f);
	}
	public void htwos(){
		hone.SetActive(true);
		htwo.SetActive(false);
	}
}
