/*
 * Each test builds a fresh scene, starts an action by calling the rope script, setting a field or
 * pressing a key, then moves time on with Engine.Frame or Engine.Run in seconds. It checks the
 * result on components, animator states and PlayerPrefs. The tests cover the rope zip into
 * climbing, the drop and landing, rope refusals, rope pulls on cars and an officer, kicks, and the
 * "from" and "side" prefs.
 */
using UnityEngine;
using Xunit;

public class RopeTests {
	/// <summary>
	/// The rope counts as shown exactly when the LineRenderer on s.gb is enabled.
	/// </summary>
	static bool Drawn(Scene s) => s.gb.GetComponent<LineRenderer>().enabled;

	[Fact]
	public void RopeZipFliesWithFlaresAndEndsInClimbing() {
		var s = Setup.Fresh();
		s.rts.ropethrowkey();
		Engine.Frame();
		Assert.True(Drawn(s));
		Assert.True(s.player.GetComponent<AudioSource>().isPlaying);
		Assert.Equal("fly", s.rts.plani.state);
		// After one second the second flare object is on and the first one's animator is in
		// "flare"; two seconds more end the zip.
		Engine.Run(1);
		Assert.True(s.flayers[1].activeSelf);
		Assert.Equal("flare", s.flayers[0].GetComponent<Animator>().state);
		Engine.Run(2);
		Assert.Equal(3, PlayerPrefs.GetInt("player"));
		Assert.False(Drawn(s));
		Assert.False(s.player.activeSelf);
		Assert.True(s.climbhero.activeSelf);
		Assert.True(s.climbhero.GetComponent<climbscript>().followclimb.activeSelf);
	}

	[Fact]
	public void CloseclimbThenDropFallsFromTheRoofWithFlaresAndLandsWithDust() {
		var s = Setup.Fresh();
		s.rts.ropethrowkey();
		// Three seconds is the length of the full zip from the first test, so the player is
		// climbing by now.
		Engine.Run(3);
		s.rts.closeclimb();
		Engine.Frame();
		var body = s.player.GetComponent<Rigidbody>();
		Assert.True(s.player.activeSelf);
		Assert.True(body.useGravity && !body.isKinematic);
		// Dropping from the roof plays "Fall" at once and reaches "Fell" at ground height, within
		// 0.01 of y 0, four seconds later.
		Engine.Press(KeyCode.U);
		Engine.Run(1);
		Assert.Equal("Fall", s.rts.plani.state);
		Assert.True(s.flayers[0].activeSelf);
		Engine.Run(4);
		Assert.Equal("Fell", s.rts.plani.state);
		Assert.InRange(s.player.transform.position.y, -0.01f, 0.01f);
		// happn is taken in a single frame: it is reset to 0 and gives exactly one dust particle.
		s.pbb.happn = 1;
		Engine.Frame();
		Assert.Equal(0, s.pbb.happn);
		Assert.Equal(1, s.rts.partic.GetComponent<ParticleSystem>().particleCount);
	}

	[Fact]
	public void RopeIsRefusedWhenNotGroundedOnTheTouchedBuildingOrOutOfReach() {
		var s = Setup.Fresh();
		// There are three refusals: not grounded, grounded while touching the building itself, and
		// touching a human while the building sits at z 115, out of reach.
		s.pbb.grounded = false;
		s.rts.ropethrowkey();
		Engine.Frame();
		Assert.False(Drawn(s) || s.rts.ropeskey);
		s.pbb.grounded = true;
		s.pbb.collidedWith = s.building;
		s.rts.ropethrowkey();
		Engine.Frame();
		Assert.False(Drawn(s));
		s.pbb.collidedWith = s.human;
		s.building.transform.position = new Vector3(0, 10, 115);
		s.rts.ropethrowkey();
		Engine.Frame();
		Assert.False(Drawn(s));
	}

	[Fact]
	public void RopePullOfCarsStopsTheirAiAndDrawsThemIn() {
		var s = Setup.Fresh();
		// Camera turns add up, so the police car is aimed at with yaw 225 and the car with 225 +
		// 45 = 270.
		foreach (var (target, turn) in new[] { (s.police, 225f), (s.car, 45f) }) {
			float crime = PlayerPrefs.GetFloat("crimerate");
			s.cam.transform.Rotate(0, turn, 0);
			s.rts.ropethrowkey();
			Engine.Run(0.1f);
			var ai = target.GetComponent<AIVehicle>();
			Assert.True(ai.pulling);
			Assert.Equal(0, ai.forwardSpeed);
			// Within 0.1 s the target's AI is held and lifted above y 1.
			Assert.True(target.transform.position.y > 1);
			Engine.Run(3);
			Assert.False(Drawn(s));
			Assert.Equal("pullcancel", s.rts.plani.state);
			// Each pull adds 0.05 to crimerate, compared to four decimal places.
			Assert.Equal(crime + 0.05f, PlayerPrefs.GetFloat("crimerate"), 4);
			Assert.True(Vector3.Distance(target.transform.position, s.gb.transform.position) < 5.5f);
		}
		Assert.False(s.car.GetComponent<BikeComponents>().driving);
	}

	[Fact]
	public void RopePullOfAnOfficerKillsItAndItsRagdollTurnsOnAndOff() {
		var s = Setup.Fresh();
		s.cam.transform.Rotate(0, 135, 0);
		s.rts.ropethrowkey();
		Engine.Frame();
		// One frame is enough to kill the officer, turn off its capsule and remove its shooting
		// script.
		Assert.True(s.officer.GetComponent<AICharacterControl>().die);
		Assert.False(s.officer.GetComponent<CapsuleCollider>().enabled);
		Assert.Null(s.officer.GetComponent<policeshootscript>());
		Engine.Run(2);
		Assert.False(Drawn(s));
		Assert.True(Vector3.Distance(s.officer.transform.position, s.gb.transform.position) < 2.1f);

		// DisablesRagdoll(true) makes the body non-kinematic and enables the capsule; false undoes
		// both.
		s.rts.DisablesRagdoll(true);
		Assert.False(s.officer.GetComponent<Rigidbody>().isKinematic);
		Assert.True(s.officer.GetComponent<CapsuleCollider>().enabled);
		s.rts.DisablesRagdoll(false);
		Assert.True(s.officer.GetComponent<Rigidbody>().isKinematic);
		Assert.False(s.officer.GetComponent<CapsuleCollider>().enabled);
	}

	[Fact]
	public void KickPushesCarLightAndHumanAndPaysOncePerKick() {
		var s = Setup.Fresh();
		s.traffic.transform.position = new Vector3(0, 0.75f, 2);
		// The turns add up to yaw 0, 90 and 180; a human pays 79 and a car or light pays 59.
		foreach (var (target, turn, pay) in new[] { (s.traffic, 0f, 59), (s.light, 90f, 59), (s.human, 90f, 79) }) {
			int money = PlayerPrefs.GetInt("moneytext");
			float crime = PlayerPrefs.GetFloat("crimerate");
			var start = target.transform.position;
			s.cam.transform.Rotate(0, turn, 0);
			Engine.Press(KeyCode.K);
			Engine.Frame();
			Assert.Equal(crime + 0.05f, PlayerPrefs.GetFloat("crimerate"), 4);
			Engine.Run(0.5f);
			// A second kick, up at nothing, leaves the first one's push going.
			s.cam.transform.Rotate(-90, 0, 0);
			Engine.Press(KeyCode.K);
			Engine.Run(1.8f);
			s.cam.transform.Rotate(90, 0, 0);
			// The pay is counted once, even with two kicks, and moneyanim shows it as the amount
			// followed by " $".
			Assert.Equal(money + pay, PlayerPrefs.GetInt("moneytext"));
			Assert.Equal(pay + " $", GameUI.gameuis.moneyanim.text);
			Assert.True(Vector3.Distance(start, target.transform.position) > 10);
		}
		Assert.Equal(0, s.traffic.GetComponent<AIVehicle>().forwardSpeed);
		Assert.False(s.light.GetComponent<Rigidbody>().isKinematic);
		Assert.True(s.human.GetComponent<AICharacterControl>().die);
	}

	[Fact]
	public void DropPutsTheWeaponBackFallsAndMovesOnOrBacksOffAWall() {
		var s = Setup.Fresh();
		// With a weapon equipped, U gives it back to pbb, sets "player" to 1 and starts "Fall".
		s.rts.equipped = true;
		Engine.Press(KeyCode.U);
		Engine.Frame();
		Assert.True(s.pbb.equippedWeapon);
		Assert.Equal(1, PlayerPrefs.GetInt("player"));
		Assert.Equal("Fall", s.rts.plani.state);
		Engine.Frame();
		Assert.Equal(0.5f, s.player.transform.position.z, 3);
		// At z 24.2 the player is pushed back 0.7 to 23.5 in one frame instead of moving on.
		s.player.transform.position = new Vector3(0, 0, 24.2f);
		Engine.Frame();
		Assert.Equal(23.5f, s.player.transform.position.z, 3);
	}

	[Fact]
	public void FromPlaysFallAndSideIsClearedTwoSecondsLater() {
		var s = Setup.Fresh();
		PlayerPrefs.SetInt("from", 1);
		PlayerPrefs.SetInt("side", 1);
		Engine.Frame();
		Assert.Equal("Fall", s.rts.plani.state);
		Assert.Equal(0, PlayerPrefs.GetInt("from"));
		// "side" is still 1 at 1.9 s and cleared by 2.1 s, so it is reset at the 2 s mark.
		Engine.Run(1.9f);
		Assert.Equal(1, PlayerPrefs.GetInt("side"));
		Engine.Run(0.2f);
		Assert.Equal(0, PlayerPrefs.GetInt("side"));
	}
}
