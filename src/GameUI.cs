/*
 * Awake stores each instance in a static field, so other scripts reach the money text and panels
 * through the last one woken.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameUI : MonoBehaviour {

	[System.Serializable]
	public class Panels {
		public GameObject vehicleControl;
	}

	public static GameUI gameuis;
	public Text moneyanim;
	public Panels panels = new Panels();

	void Awake(){
		gameuis = this;
	}
}
