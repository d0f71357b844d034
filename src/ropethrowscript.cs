/*
 * Runs the player's rope and kick actions each frame. A rope key press calls RayShoot, which casts
 * a ray from the camera and then either starts travel toward a "building" hit point or starts
 * pulling a tagged rigidbody toward the player. While nowtravel is set, Update moves the player
 * toward tgpos; while pullnear is set, it moves centerHit's object toward the line start; each
 * phase ends at a distance threshold, and PlayerBehaviour is then re-enabled. Pressing K casts a
 * ray from the leg and stores the hit in superrays, which is flung between the supers (0.46 s) and
 * jussgo (2.2 s) invokes, with cash paid once per kick. State is shared through PlayerPrefs keys
 * such as "player", "crimerate" and "moneytext", and through gb's LineRenderer, whose enabled flag
 * blocks a new throw.
 */
using UnityEngine;

public class ropethrowscript : MonoBehaviour {

	public Vector3 obj;

	public superkickscript leg;
	public superkickscript foot;

	public GameObject rope;

	public GameObject y;

	public GameObject partic;


	public GameObject tutorialsi;

	/// <summary>
	/// Start assigns this, so it refers to the most recently started instance.
	/// </summary>
	public static ropethrowscript ropesscript;

	public bool takeoff;
	public bool checking;
	public bool climbingend;

	public Animator plani;

	public PlayerBehaviour pbb;

	public GameObject gb;
	public GameObject neck;

	/// <summary>
	/// Number of rays RayShoot casts; it also picks whether recoil decays toward 0 or toward 0.025
	/// below.
	/// </summary>
	public int rayscount=1;

	/// <summary>
	/// Count of LineRenderer points rewritten as a wave each frame; it must not exceed the
	/// renderer's position count.
	/// </summary>
	public int length;

	private float hitDistance;

	public bool nowtravel;

	public bool lookonce;
	public bool pullnear;

	public bool under;

	public float currentRecoilrope;
	private float speed;

	private int iu;

	public bool superhit;
	public bool justgo;

	public RaycastHit superrays;

	public RaycastHit underray;

	public AudioSource ropeaudio;

	private int kickPaid;

	public GameObject[] flayers;

	public bool chechs;

	public float horiz;
	public float verti;
	public bool equipped;
	public bool wallhit;
	public bool inair;

	private int groundcheck;

	/// <summary>
	/// Hit point of the last ray that connected in RayShoot; it is the travel target and the line's
	/// end point.
	/// </summary>
	private Vector3 tgpos;

	void Start()
	{
		ropesscript = this;
		leg.enabled = true;
		foot.enabled = true;
		// GetInt returns 0 for a missing key, so the tutorial shows on first run only, and the key
		// is then set to 1.
		if(PlayerPrefs.GetInt("starting") == 0){ 
			PlayerPrefs.SetInt("starting", 1);
			tutorialsi.SetActive(true);
		}else{
			tutorialsi.SetActive(false);       
		}
		PlayerPrefs.SetInt("times", 0);
	}


	private Vector3 _recoil;

	private RaycastHit hit;
	private RaycastHit centerHit;
	private RaycastHit checkhit;
	private GameObject pulledHuman;
	public bool ropeskey;
	public bool kicks;
	void Update () {

		LineRenderer lines = gb.GetComponent<LineRenderer>();


		float times = Time.time;
		// Point i sits at x = i*0.5, e.g. i=2 at time t gives (1, sin(2+t), 0); indexes 0 and 1
		// are overwritten later this frame during travel or pull.
		for (int i = 0; i < length; i++)     
		{
			lines.SetPosition(i, new Vector3(i * 0.5f, Mathf.Sin(i + times), 0.0f));
		}


		// True when ground lies within 2 units below the player.
		under = Physics.Raycast(gameObject.transform.position, -transform.up, out underray, 2f);

		// Flares show only when airborne in "Fall"; "flare" restarts only when not already
		// playing, and flayers needs at least one entry.
		if(!under){
			if (plani.GetCurrentAnimatorStateInfo(0).IsName("Fall")) 
			{
				if(!flayers[0].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("flare")){
					flayers[0].GetComponent<Animator>().Play("flare");
				}
				for(int i= 0; i<flayers.Length;i++)
				{
					if(!flayers[i].activeSelf)
					{
						flayers[i].SetActive(true);
					}
				}
			}else{
				for(int i= 0; i<flayers.Length;i++)
				{
					flayers[i].SetActive(false);
				}
			}
		}else{
			for(int i= 0; i<flayers.Length;i++)
			{
				flayers[i].SetActive(false);
			}
		}
		// Lerp with t=0.02 per frame: from 0.025, one frame gives 0.0245.
		if(rayscount == 1){
			currentRecoilrope = Mathf.Lerp(currentRecoilrope, 0f, 0.02f);
		}else{
			currentRecoilrope = Mathf.Lerp(currentRecoilrope, 0.025f, 0.03f);
		}
		// A throw needs the key toggled on, the line hidden (no throw under way), no weapon and
		// the player grounded; otherwise the press is dropped, not queued.
		if(ropeskey && !gb.GetComponent<LineRenderer>().enabled && !pbb.equippedWeapon && pbb.grounded){
			ropeskey=!ropeskey;



			RayShoot();
			Invoke("lookfal",0.2f);
		}else{
			ropeskey=false;
		}


		if(nowtravel == true) {
			takeoff = true;

			// Arrival within 0.5 units ends travel; takeoff stays true and gravity stays off until
			// closeclimb.
			if (Vector3.Distance(gameObject.transform.position, tgpos) < 0.5f) {
				nowtravel = false;
				wallhit = true;
				PlayerPrefs.SetInt("player", 3);
				gameObject.GetComponent<PlayerBehaviour>().enabled = true;

				gb.GetComponent<LineRenderer>().enabled = false;
			} else {
				if(!under){
					if(!flayers[0].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("flare")){
						flayers[0].GetComponent<Animator>().Play("flare");
					}
					for(int i= 0; i<flayers.Length;i++)
					{
						if(!flayers[i].activeSelf)
						{
							flayers[i].SetActive(true);
						}
					}
				}else{
					for(int i= 0; i<flayers.Length;i++)
					{
						flayers[i].SetActive(false);
					}
				}
				// Used in the Lerp below as 1.5*deltaTime, about 2.5% of the remaining gap per
				// frame at 60 fps.
				speed = 1.5f;
			}


			// This check runs after the branch above, so from 0.5 to 3 units the speed of 6 wins
			// and the rope is hidden for the climb.
			if (Vector3.Distance(gameObject.transform.position, tgpos) > 0.5f && Vector3.Distance(gameObject.transform.position, tgpos) < 3f) {
				speed = 6f;
				rope.SetActive(false);
				gb.GetComponent<LineRenderer>().enabled = false;

				plani.Play("climbs");
			}


		
			gb.GetComponent<LineRenderer>().SetPosition(0, gb.transform.position);

			gb.GetComponent<LineRenderer>().SetPosition(1, tgpos);
		
			if(rope.activeSelf){
				rope.transform.rotation = gb.transform.rotation;
			}

	
			// Lifts 0.05 units per frame, so the climb rate depends on frame rate.
			if (plani.GetCurrentAnimatorStateInfo(0).IsName("fly")) 
			{
				gameObject.transform.position=new Vector3(gameObject.transform.position.x, gameObject.transform.position.y+0.05f ,gameObject.transform.position.z );

			}
			// The player moves toward tgpos only in these two states, and a ropessize call is
			// queued on every such frame.
			if (plani.GetCurrentAnimatorStateInfo(0).IsName("Takeoff")|| plani.GetCurrentAnimatorStateInfo(0).IsName("climbs")) 
			{

			
				gameObject.transform.position = Vector3.Lerp (gameObject.transform.position, tgpos, speed * Time.deltaTime);
				Invoke("ropessize", 0.1f);

			}
			plani.transform.rotation = Quaternion.Lerp (pbb.playerAnimator.transform.rotation, pbb.rotationAux, 10 * Time.deltaTime);

		}
		


		// Clearing happn makes the landing particle fire once per Fell.
		if(pbb.happn == 1){
			if(plani.GetCurrentAnimatorStateInfo(0).IsName("Fell")){
				pbb.happn = 0;
				partic.SetActive(true);
				partic.GetComponent<ParticleSystem>().Emit(1);

			}
		}
		// "from" works as a one-shot flag: it is reset before the Fall plays.
		if(PlayerPrefs.GetInt("from")==1){
			PlayerPrefs.SetInt("from",0);
			plani.Play("Fall");
		}

		// While "side" stays 1, a sides call is queued each frame; the first to run, 2 s later,
		// sets it to 0.
		if(PlayerPrefs.GetInt("side")==1){
			Invoke("sides",2f);
		}
		if(justgo){
			// superrays keeps the last kick that hit a target. Its object must still exist for the
			// 2.2 s that justgo stays true, or transform access throws.
			if(superrays.transform.tag != "Human"){
				// Non-human targets tagged "light" are handed to physics.
				if(superrays.transform.tag == "light"){
					superrays.transform.GetComponent<Rigidbody>().isKinematic=false;
				}
				// kickPaid limits the cash reward to once per kick until jussgo clears it.
				if(kickPaid==0){
					kickPaid=1;
					GameUI.gameuis.moneyanim.text = "59 $";
					GameUI.gameuis.moneyanim.GetComponent<Animator>().Play("moneyanim");
					PlayerPrefs.SetInt("moneytext", PlayerPrefs.GetInt("moneytext") + 59);
				}
				if(superrays.transform.GetComponent<AIVehicle>() != null){
					superrays.transform.GetComponent<AIVehicle>().pulling = true;
					superrays.transform.GetComponent<AIVehicle>().forwardSpeed = 0;
				}
				// Lerping to position+offset moves t times the offset: 0.42 of neck's up and 0.51
				// of its forward per frame, against 0.13 and 0.22 for humans.
				superrays.transform.position = Vector3.Lerp(
					superrays.transform.position, superrays.transform.position + neck.transform.up, 0.42f);
				superrays.transform.position = Vector3.Lerp(
					superrays.transform.position, superrays.transform.position + neck.transform.forward, 0.51f);
				// The rotation components here are quaternion values between -1 and 1, so each
				// axis turns about 9 to 11 degrees per frame.
				superrays.transform.Rotate(superrays.transform.rotation.x + 10, superrays.transform.rotation.y + 10, superrays.transform.rotation.z + 10);
			}else{
				if(kickPaid==0){
					kickPaid=1;
					GameUI.gameuis.moneyanim.text = "79 $";
					GameUI.gameuis.moneyanim.GetComponent<Animator>().Play("moneyanim");
					PlayerPrefs.SetInt("moneytext", PlayerPrefs.GetInt("moneytext") + 79);
				}
				superrays.transform.position = Vector3.Lerp(
					superrays.transform.position, superrays.transform.position + neck.transform.up, 0.13f);
				superrays.transform.position = Vector3.Lerp(
					superrays.transform.position, superrays.transform.position + neck.transform.forward, 0.22f);
				superrays.transform.Rotate(superrays.transform.rotation.x + 5, superrays.transform.rotation.y + 5, superrays.transform.rotation.z + 5);
				if(superrays.transform.GetComponent<AICharacterControl>() != null){
					superrays.transform.GetComponent<AICharacterControl>().die = true;
				}
			}
		}

		if(CFInput.GetKeyDown(KeyCode.K)){
			plani.Play("kick");
			// The ray runs from the leg along the camera's forward for at most 5 units.
			superhit = Physics.Raycast(leg.transform.position, pbb.cam.forward, out checkhit, 5f);

			// superrays is replaced only by a hit with a Rigidbody and a tag other than
			// "Untagged".
			if(superhit && checkhit.transform.GetComponent<Rigidbody>() != null && checkhit.transform.tag  != "Untagged"){
				superrays = checkhit;

				// The check comes before the add, so 0.98 becomes 1.03; the rate can pass 1 by up
				// to 0.05.
				if(PlayerPrefs.GetFloat("crimerate")<1){	
					PlayerPrefs.SetFloat("crimerate", PlayerPrefs.GetFloat("crimerate")+0.05f);
				}
				if(superrays.transform.GetComponent<BikeComponents>() != null){
					superrays.transform.GetComponent<BikeComponents>().driving = false;
				}
				// justgo starts 0.46 s after the press and ends at 2.2 s, so the fling lasts about
				// 1.74 s.
				Invoke("supers", 0.46f);
				Invoke("jussgo",2.2f);
			}
		}
		if(pullnear){
			if(centerHit.transform.tag != "Human"){
				// A non-human pull ends once the line is shorter than 5 units; until then the
				// target rises 0.26 units per frame.
				if(Vector3.Distance(gb.GetComponent<LineRenderer>().GetPosition(0), gb.GetComponent<LineRenderer>().GetPosition(1)) < 5f) {
					pullnear = false;

					plani.Play("pullcancel");

					if(PlayerPrefs.GetFloat("crimerate")<1){	
						PlayerPrefs.SetFloat("crimerate", PlayerPrefs.GetFloat("crimerate")+0.05f);
					}
					gb.GetComponent<LineRenderer>().enabled = false;
					gameObject.GetComponent<PlayerBehaviour>().enabled = true;

				}else{
					if(centerHit.transform.tag != "Human"){
						centerHit.transform.position = new Vector3(centerHit.transform.position.x, centerHit.transform.position.y + 0.26f, centerHit.transform.position.z);}
				}

			}else{
				// Humans are pulled closer, to under 2 units, before the pull ends.
				if(Vector3.Distance(gb.GetComponent<LineRenderer>().GetPosition(0), gb.GetComponent<LineRenderer>().GetPosition(1)) < 2f) {
					pullnear = false;
					gb.GetComponent<LineRenderer>().enabled = false;
					gameObject.GetComponent<PlayerBehaviour>().enabled = true;
				}
			}

			// These tags need an AIVehicle component on the target.
			if(centerHit.transform.tag == "Vehicle" || centerHit.transform.tag == "policeai"){
				gb.GetComponent<LineRenderer>().startWidth = 0.05f;
				gb.GetComponent<LineRenderer>().endWidth = 0.05f;
				centerHit.transform.GetComponent<AIVehicle>().pulling = true;
				centerHit.transform.GetComponent<AIVehicle>().forwardSpeed = 0;
				if(centerHit.transform.GetComponent<BikeComponents>() != null){
					centerHit.transform.GetComponent<BikeComponents>().driving = false;
				}
				gb.GetComponent<LineRenderer>().SetPosition(0, gb.transform.position);
				gb.GetComponent<LineRenderer>().SetPosition(1, centerHit.transform.position);
				centerHit.transform.Rotate(centerHit.transform.rotation.x + 0.2f, centerHit.transform.rotation.y + 0.2f, centerHit.transform.rotation.z + 0.2f);
			}else if(centerHit.transform.tag == "Human"){
				gb.GetComponent<LineRenderer>().SetPosition(0, gb.transform.position);
				gb.GetComponent<LineRenderer>().SetPosition(1, centerHit.transform.GetComponent<AICharacterControl>().playerRoot.position);
			}		
			// A factor of 1*deltaTime closes about 1.7% of the gap to the line start per frame at
			// 60 fps.
			centerHit.transform.position = Vector3.Lerp (centerHit.transform.position, gb.GetComponent<LineRenderer>().GetPosition(0), 1 * Time.deltaTime);
		}	

		if (plani.GetCurrentAnimatorStateInfo(0).IsName("Fall")) 
		{
			// In Fall the player moves 0.5 units along the camera's forward per frame, or 0.7 back
			// when something is in front.
			if (!pbb.SomethingInFront())
			{gameObject.transform.position+= pbb.cam.forward * 0.5f;
			}else{gameObject.transform.position+= -pbb.cam.forward * 0.7f;}
		}


		



		// U cancels into a fall and re-equips a weapon that RayShoot put away.
		if(Input.GetKeyDown(KeyCode.U)){
			takeoff = false;
			if(equipped){
				pbb.EquipWeaponToggle();
				equipped=false;
			}
			PlayerPrefs.SetInt("player", 1);

			plani.Play("Fall");
		}
	}
	/// <summary>
	/// Moves 4*deltaTime of move per call, e.g. about 6.7% at 60 fps.
	/// </summary>
	void ApplyMove(Vector3 move, float speed)
	{

		gameObject.transform.position = Vector3.Lerp (gameObject.transform.position, gameObject.transform.position + move, 4 * Time.deltaTime);


	}
	public void supers(){
		justgo=true;
	}
	/// <summary>
	/// Ends a climb: restores physics and clears the travel and wall flags.
	/// </summary>
	public void closeclimb(){
		takeoff = false;
		gameObject.GetComponent<Rigidbody>().isKinematic=false;
		gameObject.GetComponent<Rigidbody>().useGravity=true;

		PlayerPrefs.SetInt("player", 1);
		inair=false;
		chechs=false;
		wallhit=false;
	}
	/// <summary>
	/// Each ray x&gt;0 scales its recoil by x, so ray 2 can stray up to twice currentRecoilrope;
	/// each hit overwrites centerHit and tgpos, so the last hit wins.
	/// </summary>
	public void RayShoot()
	{     	lookonce=true;
	if(pbb.equippedWeapon){
		equipped=true;
		pbb.EquipWeaponToggle();
	}
		for (int x = 0; x < rayscount; x++)
		{

			
			_recoil = Random.insideUnitSphere * currentRecoilrope;


			if (x > 0)
				_recoil *= x;


			if (Physics.Raycast(pbb.cam.position, pbb.cam.forward + _recoil, out centerHit))
			{
				
				pbb.not=false;
				// Linecast from the line start to just past the hit; if it finds nothing, the
				// return also skips any remaining rays, though tgpos is already set.
				Physics.Linecast(gb.transform.position, centerHit.point+pbb.cam.forward, out hit);
				
				tgpos= centerHit.point;
				
				if(hit.transform == null){
					
					return;
				}
				
				hitDistance = Vector3.Distance(transform.position, centerHit.point);

				// Targets 105 units or farther away are ignored.
				if(hitDistance < 105){

					if (centerHit.transform.GetComponent<Rigidbody>() == null) {




						// Travel needs a static "building" that is not the object the player is
						// touching now.
						if(centerHit.transform.tag == "building" && centerHit.transform.name != pbb.collidedWith.name){
							takeoff = true;

							ropeaudio.Play();
							// The rope appears after 0.1 s and starts shrinking 0.6 s after that,
							// via ropefal.
							Invoke("laterope", 0.1f);
							pbb.grounded=false;
							gb.GetComponent<LineRenderer>().enabled = true;
							gb.GetComponent<LineRenderer>().startWidth = 0.05f;
							gb.GetComponent<LineRenderer>().endWidth = 0.05f;


							gb.GetComponent<LineRenderer>().SetPosition(0, gb.transform.position);
							gb.GetComponent<LineRenderer>().SetPosition(1, tgpos);



						
							plani.Play("fly");


							// Gravity stays off until closeclimb.
							gameObject.GetComponent<Rigidbody>().useGravity=false;
							nowtravel=true;

						}

					} else if(centerHit.transform.tag != "Untagged"  && centerHit.transform.tag != "light") {
					

						// Pull branch: a rigidbody tagged neither "Untagged" nor "light".
						gb.GetComponent<LineRenderer>().enabled = true;
						gb.GetComponent<LineRenderer>().SetPosition(0, gb.transform.position);
						pullnear=true;
						plani.Play("pull");
						iu=1;
						gb.GetComponent<LineRenderer>().startWidth = 0.05f;
						gb.GetComponent<LineRenderer>().endWidth = 0.05f;

						// A pulled human stops shooting, is marked to die and loses its capsule
						// collider; pulledHuman is kept for DisablesRagdoll.
						if(centerHit.transform.tag == "Human"){
							pulledHuman = centerHit.transform.gameObject;
							if(centerHit.transform.GetComponent<AICharacterControl>() != null)
							{
								obj = centerHit.transform.GetComponent<AICharacterControl>().playerRoot.position;
								if(centerHit.transform.GetComponent<policeshootscript>() != null)
								{
									Destroy(centerHit.transform.GetComponent<policeshootscript>());
								}
							gb.GetComponent<LineRenderer>().SetPosition(1, centerHit.transform.GetComponent<AICharacterControl>().playerRoot.position);
                            	centerHit.transform.GetComponent<AICharacterControl>().die=true;
							}
							centerHit.transform.GetComponent<CapsuleCollider>().enabled = false;

						}else{
							gb.GetComponent<LineRenderer>().SetPosition(1, tgpos);
						}




					}
				}
			}
		}
	}
	/// <summary>
	/// Zero width hides the line while the rope object is shown; a Lerp t above 1 is clamped, so
	/// the scale snaps to (1,3,1).
	/// </summary>
	public void laterope(){
		rope.SetActive(true);
		gb.GetComponent<LineRenderer>().startWidth = 0f;
		gb.GetComponent<LineRenderer>().endWidth = 0f;
		rope.transform.localScale = Vector3.Lerp(rope.transform.localScale, new Vector3(1, 3, 1), 1.5f);
		Invoke("ropefal", 0.6f);
	}
	public void ropessize(){
			// With t clamped to 1, the scale jumps straight to (8,28,8).
			rope.transform.localScale = Vector3.Lerp(rope.transform.localScale, new Vector3(8, 28, 8), 1.5f);
	}
	/// <summary>
	/// Ends the fling and re-arms the once-per-kick reward.
	/// </summary>
	public void jussgo(){
		kickPaid=0;
		justgo=false;
	}
	public void lookfal(){
		lookonce=false;
	}
	public void ropefal(){
		// Moves 10% toward (1,0,1) once, e.g. a y of 3 becomes 2.7.
		rope.transform.localScale = Vector3.Lerp(rope.transform.localScale, new Vector3(1, 0, 1), 0.1f);
	}
	public void sides(){
		PlayerPrefs.SetInt("side", 0);
	}


	/// <summary>
	/// active true makes every child Rigidbody non-kinematic and enables every child Collider;
	/// false reverses both; pulledHuman must be set by a human pull.
	/// </summary>
	public void DisablesRagdoll(bool active){
		Component[] rigidbodyArray = pulledHuman.GetComponentsInChildren(typeof(Rigidbody));
		Component[] colliderArray = pulledHuman.GetComponentsInChildren(typeof(Collider));
		
		foreach (Rigidbody rb in rigidbodyArray) {
			rb.isKinematic = !active;
		}
	
		foreach (Collider bc in colliderArray) {
			bc.enabled = active;
		}
	}


	/// <summary>
	/// Toggled from outside; the next Update either fires the throw or clears the key.
	/// </summary>
	public void ropethrowkey(){
		ropeskey=!ropeskey;

	}

}
