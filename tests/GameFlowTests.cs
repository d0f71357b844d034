/*
 * Plays the scene forward through fixed stretches of time and checks what the game leaves in
 * active flags, component fields, PlayerPrefs, the scene list and the console. Time moves only
 * through Engine.Frame and Engine.Run at 60 frames a second, so each checked moment is a whole
 * frame count. Most tests check once just before an expected moment and once just after it.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class GameFlowTests {
	[Fact]
	public void HonesSwapsTheModelsForThreeSeconds() {
		var s = Setup.Fresh();
		s.models.hones();
		Assert.False(s.models.hone.activeSelf);
		Assert.True(s.models.htwo.activeSelf);
		// Run(3.05) is 183 frames, landing just past the three seconds the swap is expected to
		// last.
		Engine.Run(3.05f);
		Assert.True(s.models.hone.activeSelf);
		Assert.False(s.models.htwo.activeSelf);
	}

	[Fact]
	public void TrafficCarHittingTheStreetLightFreesItAndPushesIt() {
		var s = Setup.Fresh();
		var body = s.light.GetComponent<Rigidbody>();
		// The traffic car's front starts at z -9 and the light's back face is at -0.25, so with
		// the 0.01 contact margin they meet after 8.74 / 5, about 1.75 s. The light is therefore
		// still kinematic at 1.5 s and freed by 1.8 s.
		Engine.Run(1.5f);
		Assert.True(body.isKinematic);
		Engine.Run(0.3f);
		Assert.False(body.isKinematic);
		Assert.Equal(0, body.velocity.x);
		Engine.Run(0.1f);
		Assert.True(body.velocity.x > 0);
	}

	[Fact]
	public void ModesSwitchCamerasControlsAndBodies() {
		var s = Setup.Fresh();
		var camera = s.maincam.GetComponent<Camera>();
		// The "player" pref picks the mode, and each change is expected to take effect on the next
		// frame: 2 is the third-person body, 3 the climber, 1 the normal player.
		PlayerPrefs.SetInt("player", 2);
		Engine.Frame();
		Assert.False(s.player.activeSelf || s.game.cf.activeSelf);
		Assert.True(s.thirdplayer.activeSelf && camera.enabled);
		Assert.Equal(s.thirdplayer.transform, s.maincam.GetComponent<PlayerCamera>().target);
		PlayerPrefs.SetInt("player", 3);
		Engine.Frame();
		Assert.True(s.climbhero.activeSelf && s.climbhero.GetComponent<climbscript>().followclimb.activeSelf);
		Assert.False(s.cam.GetComponent<Camera>().enabled);
		Assert.Equal(s.climbhero.transform.position, s.player.transform.position);
		// Putting the player under the car first lets the test check that mode 1 detaches it and
		// turns off DriveVehicle.
		s.player.transform.parent = s.car.transform;
		PlayerPrefs.SetInt("player", 1);
		Engine.Frame();
		Assert.True(s.player.activeSelf && s.game.cf.activeSelf && s.cam.GetComponent<Camera>().enabled);
		Assert.False(camera.enabled || s.thirdplayer.activeSelf || s.climbhero.activeSelf);
		Assert.Null(s.player.transform.parent);
		Assert.False(s.player.GetComponent<DriveVehicle>().enabled);
	}

	[Fact]
	public void HudShowsCrimeAndHealth() {
		var s = Setup.Fresh();
		PlayerPrefs.SetFloat("crimerate", 0.25f);
		s.pbb.life = 40;
		Engine.Frame();
		Assert.Equal(0.25f, s.game.crime.fillAmount);
		// Health is expected as life out of 100, so 40 gives 0.4, compared to four decimals; the
		// crime fill is the pref as it stands.
		Assert.Equal(0.4f, s.game.health.fillAmount, 4);
	}

	[Fact]
	public void EveryMinuteAnAdSpawnsBehindTheLoadingCover() {
		var s = Setup.Fresh();
		// Time reaches 59.9 s, then 60.1, 60.35 and 62.35: the loading cover must appear at the
		// one-minute mark, the ad copy by 0.35 s later, and the cover must be gone two seconds
		// after that.
		Engine.Run(59.9f);
		Assert.False(s.game.loadings.activeSelf);
		Engine.Run(0.2f);
		Assert.True(s.game.loadings.activeSelf);
		Assert.Equal(0, s.AdsSpawned);
		Engine.Run(0.25f);
		Assert.True(s.game.loadings.activeSelf);
		Assert.Equal(1, s.AdsSpawned);
		Engine.Run(2);
		Assert.False(s.game.loadings.activeSelf);
	}

	[Fact]
	public void MoneyOfferAtThreeMinutesPaysTwentyAndComesBack() {
		var s = Setup.Fresh();
		Engine.Run(179.9f);
		Assert.False(s.game.moneysprite.activeSelf);
		Engine.Run(0.2f);
		Assert.True(s.game.moneysprite.activeSelf);
		int ads = s.AdsSpawned;
		// Accepting is expected to pay 20 into moneytext, hide the offer, spawn one more ad, and
		// bring the offer back within the next 180 s.
		s.game.okmoney();
		Engine.Frame();
		Assert.False(s.game.moneysprite.activeSelf);
		Assert.Equal(20, PlayerPrefs.GetInt("moneytext"));
		Assert.Equal(ads + 1, s.AdsSpawned);
		Engine.Run(180);
		Assert.True(s.game.moneysprite.activeSelf);
	}

	[Fact]
	public void RatingPromptAcceptedOpensTheStoreAndNeverReturns() {
		var s = Setup.Fresh();
		Engine.Run(300.1f);
		Assert.True(s.game.ratingss.activeSelf && (s.game.ones.activeSelf || s.game.twos.activeSelf));
		var output = Console.Out;
		var printed = new StringWriter();
		// Console output is swapped for a writer so the "open" line printed by Application.OpenURL
		// can be checked; the test restores it before asserting.
		Console.SetOut(printed);
		s.game.oks();
		Console.SetOut(output);
		Assert.StartsWith("open https://", printed.ToString());
		Engine.Run(301);
		Assert.False(s.game.ratingss.activeSelf);
	}

	[Fact]
	public void RatingPromptCancelledReturnsAfterFiveMinutesButNotAfterThree() {
		var s = Setup.Fresh();
		// Each pass runs to the next five-minute mark and cancels; after the third cancel, the
		// prompt must stay away through another 301 s.
		for (int i = 0; i < 3; i++) {
			Engine.Run(300.1f);
			Assert.True(s.game.ratingss.activeSelf);
			s.game.cancels();
			Engine.Frame();
			Assert.False(s.game.ratingss.activeSelf);
		}
		Engine.Run(301);
		Assert.False(s.game.ratingss.activeSelf);
	}

	[Fact]
	public void DeathWhileDrivingBlastsTheCarOnceAndEndsTheGame() {
		var s = Setup.Fresh();
		var vehicleCamera = s.maincam.GetComponent<VehicleCamera>();
		// The test enables the vehicle camera on the police car to give the state its name calls
		// driving, and then expects that car's blast to be shown.
		vehicleCamera.enabled = true;
		vehicleCamera.target = s.police.transform;
		PlayerPrefs.SetInt("dead", 1);
		var error = Console.Error;
		var errors = new StringWriter();
		// Send writes any exception a script throws to Console.Error, so the empty capture at the
		// end means nothing threw during the 2.6 s.
		Console.SetError(errors);
		// Run(2.5) is 150 frames: the after-death controls must show by then, and the game-over
		// panel only within the following 0.1 s.
		Engine.Run(2.5f);
		Assert.False(s.game.cf.activeSelf || s.game.togglekey.activeSelf || s.game.gameends.activeSelf);
		Assert.True(s.game.cfafterdeath.activeSelf);
		Assert.True(s.police.GetComponent<polisechasescript>().blast.activeSelf);
		Assert.False(GameUI.gameuis.panels.vehicleControl.activeSelf);
		Assert.Equal(1, s.AdsSpawned);
		Engine.Run(0.1f);
		Console.SetError(error);
		Assert.True(s.game.gameends.activeSelf);
		Assert.Equal("", errors.ToString());
	}

	[Fact]
	public void ClrpoliceRemovesPoliceAndResetsCrime() {
		var s = Setup.Fresh();
		PlayerPrefs.SetFloat("crimerate", 0.5f);
		// Clearing is expected to remove the police car and the officer, keep the civilian human,
		// reset crime to 0 and spawn one ad.
		s.game.clrpolice();
		Engine.Frame();
		Assert.Equal(0, PlayerPrefs.GetFloat("crimerate"));
		Assert.Equal(1, s.AdsSpawned);
		Assert.DoesNotContain(s.police, Engine.scene);
		Assert.DoesNotContain(s.officer, Engine.scene);
		Assert.Contains(s.human, Engine.scene);
	}

	[Fact]
	public void QuitResetsDeathAndCrimeAndKeepsTheRest() {
		Setup.Fresh();
		PlayerPrefs.SetInt("dead", 1);
		PlayerPrefs.SetFloat("crimerate", 0.5f);
		PlayerPrefs.SetInt("moneytext", 30);
		// Quit sends OnApplicationQuit and saves, and the new Scene's Reset rereads the file, so
		// the asserts check what was saved.
		Engine.Quit();
		new Scene();
		Assert.Equal(0, PlayerPrefs.GetInt("dead"));
		Assert.Equal(0, PlayerPrefs.GetFloat("crimerate"));
		Assert.Equal(30, PlayerPrefs.GetInt("moneytext"));
	}
}
