/*
 * Runs a Unity gameplay scene frame by frame. It counts down timers for a recurring loading
 * overlay, a money reward popup and a rating prompt, and it fills the health and crime bars. It
 * also switches control between three character modes selected by the "player" PlayerPrefs key.
 * PlayerPrefs carries the shared state: "player", "dead", "crimerate", "tickss" and "moneytext"
 * are read and written here. While "dead" is 1 or the after-death panel is active, mode switching
 * stops and the death path runs instead; the button methods reset the timers that Update
 * decrements.
 */
using UnityEngine;
using UnityEngine.UI;
public class gameplayplayerscript : MonoBehaviour {
	/// <summary>
	/// Set to the current instance in Start, so other scripts can reach it without a lookup; it
	/// stays null until Start runs.
	/// </summary>
	public static gameplayplayerscript gamesplay;
	public GameObject player;
	public GameObject thirdplayer;
	public GameObject maincam;

	public GameObject climbhero;

	public GameObject togglekey;
	public GameObject cf;
	public GameObject cfafterdeath;
	public GameObject gameends;
	public GameObject loadings;
	public GameObject moneysprite;

	public GameObject ads;
	public Image health;
	public Image crime;
	public GameObject ratingss;
	public GameObject ones;
	public GameObject twos;
	int tick;
	/// <summary>
	/// Starts at 0 and becomes 1 on the first death-path frame, so the ads object is instantiated
	/// only once per scene run.
	/// </summary>
	int startad;
	/// <summary>
	/// Seconds until the next loading overlay; it goes back to 60 each time it drops below zero.
	/// </summary>
	public float timeLeft = 60;
	public float ratingleft = 180;
	/// <summary>
	/// Counts down only while "tickss" is below 3, so three cancels or one oks stop the rating
	/// prompt from coming back.
	/// </summary>
	public float ratinglefts = 300;
	void Awake () {
		// Runs before any Start, so the first Update begins in mode 1.
		PlayerPrefs.SetInt ("player", 1);
	}
	void Start () {
		gamesplay = this;
		startad = 0;
		// With the key gone, GetFloat returns its default of 0 and the crime bar starts empty.
		PlayerPrefs.DeleteKey ("crimerate");
		PlayerPrefs.SetInt ("dead", 0);
	}
	void Update () {
		timeLeft -= Time.deltaTime;
		if (timeLeft < 0) {
			timeLeft = 60;
			loadings.SetActive (true);
			// The overlay stays visible for 2.25 s, and the ad is spawned 0.25 s after the overlay
			// appears.
			Invoke ("instloading",2.25f);
			Invoke ("instad",0.25f);
		}
		// Decrementing stops once the timer is negative, so the money sprite is re-shown every
		// frame until okmoney sets it back to 180.
		if (ratingleft >= 0) {
			ratingleft -= Time.deltaTime;
		}
		if (ratingleft < 0) {
			moneysprite.SetActive (true);
		}
		if (ratinglefts >= 0 && PlayerPrefs.GetInt ("tickss") < 3) {
			ratinglefts -= Time.deltaTime;
		}
		// Once below zero the prompt shows with one of its two panels, until cancels or oks resets
		// the timer.
		if (ratinglefts < 0 && !ratingss.activeSelf) {
			showratings ();
		}
		crime.fillAmount = PlayerPrefs.GetFloat ("crimerate");
		// Life is scaled by 100, so a life of 50 gives a fill of 0.5.
		health.fillAmount = player.GetComponent <PlayerBehaviour> ().life / 100f;
		if (PlayerPrefs.GetInt ("dead") != 1 && !cfafterdeath.activeSelf) {
			if (PlayerPrefs.GetInt ("player") == 1) {
				
					maincam.GetComponent <Camera> ().enabled = false;
					maincam.GetComponent <PlayerCamera> ().enabled = false;
					// The disabled main camera is parked 5 units back on x and z from the on-foot
					// player.
					maincam.transform.position = new Vector3 (player.transform.position.x - 5, player.transform.position.y, player.transform.position.z - 5);
					climbhero.GetComponent <climbscript> ().enabled = false;
					
				cf.SetActive (true);
					togglekey.SetActive (true);
				player.SetActive (true);
					player.GetComponent <PlayerBehaviour> ().cam.GetComponent <Camera> ().enabled = true;


					climbhero.SetActive (false);
					climbhero.GetComponent <climbscript> ().followclimb.SetActive (false);
					thirdplayer.SetActive (false);
					// A parent means the player is attached to something, so both characters are
					// detached and DriveVehicle is turned off.
					if (player.transform.parent != null) {
						player.GetComponent <DriveVehicle> ().enabled = false;
						
						player.transform.parent = null;
						thirdplayer.transform.parent = null;
					}
					// In mode 1 the third player shadows the player, so switching to mode 2 starts
					// from the same spot; mode 2 does the reverse.
					thirdplayer.transform.position = player.transform.position;
					thirdplayer.transform.rotation = player.transform.rotation;
			}
			if (PlayerPrefs.GetInt ("player") == 2) {
				

				player.GetComponent <PlayerBehaviour> ().bloodpar.GetComponent <ParticleSystem> ().Stop ();
				player.SetActive (false);
				maincam.GetComponent <PlayerCamera> ().enabled = true;
				player.GetComponent <DriveVehicle> ().enabled = false;
				maincam.GetComponent <Camera> ().enabled = true;
				thirdplayer.SetActive (true);
				togglekey.SetActive (false);
				cf.SetActive (false);
					maincam.GetComponent <PlayerCamera> ().target = thirdplayer.transform;
				player.transform.position =  thirdplayer.transform.position;
				player.transform.rotation = thirdplayer.transform.rotation;

			} 
				if (PlayerPrefs.GetInt ("player") == 3) {
				player.GetComponent <PlayerBehaviour> ().bloodpar.GetComponent <ParticleSystem> ().Stop ();
				player.SetActive (false);
				togglekey.SetActive (false);
				cf.SetActive (false);

					climbhero.GetComponent <climbscript> ().enabled = true;
					climbhero.SetActive (true);
					player.GetComponent <PlayerBehaviour> ().cam.GetComponent <Camera> ().enabled = false;
					climbhero.GetComponent <climbscript> ().followclimb.SetActive (true);
				
					// In mode 3 the player follows the climbing character.
					player.transform.position = climbhero.transform.position;
					player.GetComponent <ropethrowscript> ().plani.transform.rotation = climbhero.transform.rotation;
				}
	
		} else {
			togglekey.SetActive (false);
			cf.SetActive (false);
			cfafterdeath.SetActive (true);
			if (startad == 0) {
				startad = 1;
				Instantiate (ads);
			}

		// "dead" is cleared on every death-path frame, so this branch keeps running afterwards
		// only because cfafterdeath stays active.
		PlayerPrefs.SetInt ("dead", 0);
			// Clearing the target afterwards means the car is blasted once, and the end panel
			// opens 2.51 s later through hhha.
			if (maincam.GetComponent <VehicleCamera> ().enabled && maincam.GetComponent <VehicleCamera> ().target != null) {
				GameUI.gameuis.panels.vehicleControl.SetActive(false);
				maincam.GetComponent <VehicleCamera> ().target.GetComponent <polisechasescript> ().carblast ();
				Invoke ("hhha",2.51f);

				player.GetComponent <PlayerBehaviour> ().nhn = false;
				maincam.GetComponent <VehicleCamera> ().target = null;

			}
		}
	}
public void hhha ()
{
	gameends.SetActive (true);
}
	void OnApplicationQuit () {
		PlayerPrefs.SetInt ("dead", 0);
		PlayerPrefs.SetFloat ("crimerate", 0);
	}
	public void clrpolice ()
	{
		Instantiate (ads);
		PlayerPrefs.SetInt ("crimerate", 0);
		// Removes every object tagged policeai, plus any Human that carries a policeshootscript.
		GameObject[] polices = GameObject.FindGameObjectsWithTag ("policeai");
		for (int i = 0; i < polices.Length; i++) {
			Destroy (polices[i]);
		}
		GameObject[] humans = GameObject.FindGameObjectsWithTag ("Human");
		for (int i = 0; i < humans.Length; i++) {
			if (humans[i].GetComponent <policeshootscript> () != null) {
				Destroy (humans[i]);
			}
		}
	}
	public void instad ()
	{
		Instantiate (ads);
	}
	public void instloading ()
	{
		loadings.SetActive (false);
	}
	public void okmoney ()
	{
		moneysprite.SetActive (false);
		Instantiate (ads);
		// Adds 20 to the stored money each time the reward is accepted.
		PlayerPrefs.SetInt ("moneytext",PlayerPrefs.GetInt ("moneytext")+20);
		ratingleft = 180;

	}
	public void showratings ()
	{
		ratingss.SetActive (true);
		// The integer overload of Range excludes its maximum, so each panel has a one-in-two
		// chance.
		if (Random.Range (0, 2) == 0) {
			ones.SetActive (true);
			twos.SetActive (false);
		} else {
			twos.SetActive (true);
			ones.SetActive (false);
		}
	}
	public void oks ()
	{
		ratingss.SetActive (false);
		// A value of 4 is above the limit of 3, so the prompt countdown stops for good.
		PlayerPrefs.SetInt ("tickss",4);
		ratinglefts = 300;
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.examplestudio.citygame");
	}
	public void cancels ()
	{
		ratinglefts = 300;
		// Each cancel adds one, so after the third cancel the countdown no longer runs.
		PlayerPrefs.SetInt ("tickss", PlayerPrefs.GetInt ("tickss")+ 1);
		ratingss.SetActive (false);
	}
}
