using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene a Unity scene file would hold, wired as its inspector would be. x is east, z north,
/// the ground's top is at y -0.5 and the player stands at the origin facing north.
/// </summary>
public class Scene {

	public GameObject player, cam, gb, tutorialsi, thirdplayer, maincam, climbhero;
	public GameObject building, light, traffic, human, car, police, officer;
	public GameObject[] flayers;
	public ropethrowscript rts;
	public PlayerBehaviour pbb;
	public gameplayplayerscript game;
	public switchmodelscript models;

	/// <summary>
	/// Every GameObject joins Engine.scene when it is constructed, so creation order here is the
	/// order in which behaviours are woken and updated. Parenting after placing keeps the given
	/// world position, because the stub's parent setter moves nothing. An inactive object stays in
	/// the scene list, but its behaviours get no Awake, Start or Update.
	/// </summary>
	static GameObject Make(string name, float x, float y, float z, GameObject parent = null, bool active = true) {
		var g = new GameObject(name);
		g.transform.position = new Vector3(x, y, z);
		if (parent != null) g.transform.parent = parent.transform;
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// Centres the box sy/2 above the ground's top so it stands on it: the 21-high building sits at
	/// y 10 and its top is at 20.5.
	/// </summary>
	static GameObject Box(string name, string tag, float x, float z, float sx, float sy, float sz) {
		var g = Make(name, x, sy / 2 - 0.5f, z);
		g.tag = tag;
		g.AddComponent<Collider>().size = new Vector3(sx, sy, sz);
		return g;
	}

	/// <summary>
	/// Physics.Step never moves kinematic bodies, but they still count in contacts that send
	/// OnCollisionEnter.
	/// </summary>
	static GameObject Body(GameObject g, bool kinematic) {
		g.AddComponent<Rigidbody>().isKinematic = kinematic;
		return g;
	}

	/// <summary>
	/// heading turns forward about y: 0 faces north (+z), 270 west and 225 south-west, and
	/// AIVehicle moves the vehicle speed units a second that way. So the traffic car drives north
	/// along x 3 toward the street light.
	/// </summary>
	static GameObject Vehicle(string name, string tag, float x, float z, float heading, float speed) {
		var g = Body(Box(name, tag, x, z, 2, 2.5f, 2), false);
		g.transform.rotation = Quaternion.Euler(0, heading, 0);
		g.AddComponent<AIVehicle>().forwardSpeed = speed;
		return g;
	}

	/// <summary>
	/// A centre of 0.75 and a height of 2.5 put the feet at y -0.5, and the kinematic body keeps
	/// gravity from pulling the human down.
	/// </summary>
	static GameObject Human(string name, float x, float z) {
		var g = Make(name, x, 0.75f, z);
		g.tag = "Human";
		g.AddComponent<CapsuleCollider>().size = new Vector3(1, 2.5f, 1);
		Body(g, true);
		g.AddComponent<AICharacterControl>().playerRoot = g.transform;
		return g;
	}

	public Scene() {
		// Reset must come first: it empties the scene list that each new object joins, and it
		// drops cached prefs so they are reread from the file on next use.
		Engine.Reset();
		// Box places the slab at y 0; moving it to -1 makes it span -1.5 to -0.5, the ground's
		// top.
		Box("ground", "Untagged", 0, 0, 200, 1, 200).transform.position = new Vector3(0, -1, 0);
		building = Box("building", "building", 0, 30, 20, 21, 10);
		light = Body(Box("light", "light", 3, 0, 0.5f, 4, 0.5f), true);
		light.AddComponent<streetlightscript>();
		traffic = Vehicle("traffic", "Vehicle", 3, -10, 0, 5);
		human = Human("human", 0, -4);
		car = Vehicle("car", "Vehicle", -12, 0, 270, 2);
		car.AddComponent<BikeComponents>().driving = true;
		police = Vehicle("police", "policeai", -6, -6, 225, 2);
		police.AddComponent<polisechasescript>().blast = Make("blast", -6, 0, -6, police, false);
		officer = Human("officer", 5, -5);
		officer.AddComponent<policeshootscript>();

		// The default 1-unit collider centred at 0 puts the player's base on the ground's top, so
		// Physics.Step keeps the non-kinematic body resting there rather than falling.
		player = Make("player", 0, 0, 0);
		player.tag = "Player";
		player.AddComponent<Collider>();
		Body(player, false);
		player.AddComponent<DriveVehicle>();
		// Children follow their parent's position changes, so the camera, hand, rope and foot
		// parts travel with the player.
		cam = Make("cam", 0, 1.6f, 0, player);
		cam.AddComponent<Camera>();
		var plani = Make("model", 0, 0, 0, player).AddComponent<Animator>();
		// Animator.Tick switches these states by itself once the time has passed: fly turns into
		// Takeoff 0.5 s later, and Fall turns into Fell after 1.5 s.
		plani.exits["fly"] = ("Takeoff", 0.5f);
		plani.exits["Fall"] = ("Fell", 1.5f);
		pbb = player.AddComponent<PlayerBehaviour>();
		pbb.cam = cam.transform;
		pbb.playerAnimator = plani;
		pbb.bloodpar = Make("blood", 0, 0, 0, player);
		pbb.bloodpar.AddComponent<ParticleSystem>();
		rts = player.AddComponent<ropethrowscript>();
		rts.pbb = pbb;
		rts.plani = plani;
		gb = Make("hand", 0.4f, 1, 0, player);
		// The rope line starts hidden, and Status reports rope on or off from this renderer's
		// enabled flag.
		gb.AddComponent<LineRenderer>().enabled = false;
		rts.gb = gb;
		rts.rope = Make("rope", 0.4f, 1, 0, player, false);
		rts.neck = Make("neck", 0, 1.2f, 0, player);
		rts.leg = Make("leg", 0, -0.2f, 0.2f, player).AddComponent<superkickscript>();
		rts.foot = Make("foot", 0, -0.4f, 0.2f, player).AddComponent<superkickscript>();
		rts.partic = Make("dust", 0, -0.5f, 0, player, false);
		rts.partic.AddComponent<ParticleSystem>();
		rts.tutorialsi = tutorialsi = Make("tutorial", 0, 0, 0);
		// The scene and the rope script share this same array, and Status reads only the first
		// flare.
		rts.flayers = flayers = new[] { Make("flare1", -0.5f, 0, 0, player, false), Make("flare2", 0.5f, 0, 0, player, false) };
		foreach (var f in flayers) f.AddComponent<Animator>();
		rts.ropeaudio = player.AddComponent<AudioSource>();

		var ui = Make("GameUI", 0, 0, 0).AddComponent<GameUI>();
		ui.moneyanim = Make("moneyanim", 0, 0, 0).AddComponent<Text>();
		ui.moneyanim.gameObject.AddComponent<Animator>();
		ui.panels.vehicleControl = Make("vehicleControl", 0, 0, 0);

		game = Make("game", 0, 0, 0).AddComponent<gameplayplayerscript>();
		game.player = player;
		game.thirdplayer = thirdplayer = Make("thirdplayer", 0, 0, 0, null, false);
		game.maincam = maincam = Make("maincam", -5, 0, -5);
		maincam.AddComponent<Camera>();
		maincam.AddComponent<PlayerCamera>();
		maincam.AddComponent<VehicleCamera>().enabled = false;
		game.climbhero = climbhero = Make("climbhero", 0, 21, 30, null, false);
		climbhero.AddComponent<climbscript>().followclimb = Make("followclimb", 0, 21, 30, null, false);
		game.togglekey = Make("togglekey", 0, 0, 0);
		game.cf = Make("controls", 0, 0, 0);
		game.cfafterdeath = Make("afterdeath", 0, 0, 0, null, false);
		game.gameends = Make("gameover", 0, 0, 0, null, false);
		game.loadings = Make("loading", 0, 0, 0, null, false);
		game.moneysprite = Make("moneyoffer", 0, 0, 0, null, false);
		game.ads = Make("ads", 0, 0, 0, null, false);
		game.health = Make("health", 0, 0, 0).AddComponent<Image>();
		game.crime = Make("crime", 0, 0, 0).AddComponent<Image>();
		game.ratingss = Make("rating", 0, 0, 0, null, false);
		game.ones = Make("rating1", 0, 0, 0, null, false);
		game.twos = Make("rating2", 0, 0, 0, null, false);

		models = Make("models", 0, 0, 0).AddComponent<switchmodelscript>();
		models.hone = Make("model1", 0, 0, 0);
		models.htwo = Make("model2", 0, 0, 0, null, false);
	}

	/// <summary>
	/// Instantiate names each copy after its original plus "(Clone)", so this counts live copies of
	/// the ads object and not the hidden original; a destroyed copy leaves the list and the count.
	/// </summary>
	public int AdsSpawned => Engine.scene.Count(g => g.name == "ads(Clone)");

	/// <summary>
	/// Panels are listed in a fixed order and by their own flag only. Mode and money read 0 when
	/// unset, and crime is read as a float, so an int stored under crimerate shows 0.00.
	/// </summary>
	public string Status() {
		string showing = "";
		foreach (var (g, what) in new[] { (tutorialsi, "tutorial"), (flayers[0], "flares"), (game.loadings, "loading"), (game.moneysprite, "money-offer"),
				(game.ratingss, "rating"), (game.cfafterdeath, "after-death"), (game.gameends, "game-over") }) {
			if (g.activeSelf) showing += " " + what;
		}
		return $"t={Time.time:0.00} mode={PlayerPrefs.GetInt("player")} pos={player.transform.position} anim={rts.plani.state}"
			+ $" rope={(gb.GetComponent<LineRenderer>().enabled ? "on" : "off")} money={PlayerPrefs.GetInt("moneytext")} crime={PlayerPrefs.GetFloat("crimerate"):0.00}"
			+ $" health={pbb.life} ads={AdsSpawned} showing:{showing}";
	}
}
