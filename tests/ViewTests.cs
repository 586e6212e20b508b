/*
 * Checks the player-facing views and buttons: camera modes, headlights, minimap, day–night cycle,
 * job markers, paint colour, and the pause scene buttons. Each test seeds prefs, plays through
 * Play, and reads the resulting components, prefs or screen text. The last test compares static
 * call counters before and after a start.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ViewTests {
	[Fact]
	public void CameraButtonCyclesViewsWithTheCabViewAndTrailerDistance() {
		Play.Start("LastPosition=8:0:200:0:0:0");
		Camera cam = Play.Get<Camera>("MainCamera");
		// The first click gives the cab view: near clip 0.05, mirror camera and interior shown,
		// headlight lens hidden, saved as Camera 1.
		Play.Do("click camera");
		Assert.Equal("80 0.05 1", cam.fieldOfView + " " + cam.nearClipPlane + " " + PlayerPrefs.GetInt("Camera"));
		Assert.True(Play.Shown("Iveco/Mirrors/LeftCamera") && Play.Shown("Iveco/Interior") && !Play.Shown("Iveco/HeadLight/Lens"));
		Play.Do("click gearAuto");
		Play.Drive(2);
		Play.Do("click trailer", "click camera");
		// The next click, with a trailer hitched, gives 60 degrees, near clip 2 and Camera 2, with
		// no mirrors.
		Assert.Equal("60 2 2", cam.fieldOfView + " " + cam.nearClipPlane + " " + PlayerPrefs.GetInt("Camera"));
		Assert.False(Play.Shown("Iveco/Mirrors/LeftCamera"));
		Assert.Equal(11, Play.Get<CarCameras>("MainCamera").distance);
		Play.Do("click camera");
		// That view uses distance 11. The next click wraps index i back to 0, whose distance with
		// a trailer is 28.
		Assert.Equal(28, Play.Get<CarCameras>("MainCamera").distance);
		Assert.Equal(0, Play.Get<CarCamerasController>("MainCamera").i);
	}

	[Fact]
	public void HeadlightButtonStepsLowHighOff() {
		Play.Start();
		Light light = Play.Get<Light>("Iveco/HeadLight/Light");
		// Clicks step off, low, high, then off again, changing range, spot angle and icon
		// together.
		Play.Do("click headlight");
		Assert.True(Play.Shown("Iveco/HeadLight"));
		Assert.Equal("80 80 headlightGreen", light.range + " " + light.spotAngle + " " + Play.Get<Image>("UI/Header/HeadLight").overrideSprite.name);
		Play.Do("click headlight");
		Assert.Equal("120 100 headlightBlue", light.range + " " + light.spotAngle + " " + Play.Get<Image>("UI/Header/HeadLight").overrideSprite.name);
		Play.Do("click headlight");
		Assert.False(Play.Shown("Iveco/HeadLight"));
		Assert.Equal("headlight", Play.Get<Image>("UI/Header/HeadLight").overrideSprite.name);
	}

	[Fact]
	public void MiniMapFollowsTheTruckAndClosesSaved() {
		Play.Start();
		Play.Do("touch 110 200", "wait 0.1", "touch 200 110", "press gas", "wait 2");
		Transform nav = GameObject.Find("InGame/NavCam").transform;
		// NavCam sits 90 above the truck. Its up vector lies within 0.01 of the truck's forward,
		// so the map turns with the truck.
		Assert.Equal((Play.Truck + new Vector3(0, 90, 0)).ToString(), nav.position.ToString());
		Assert.True(Vector3.Distance(nav.rotation * Vector3.up, GameObject.FindWithTag("Truck").transform.forward) < 0.01f);
		// closeNav slides the panel to x -63.8, hides the camera and saves navClosed. The next
		// click restores x 74.8.
		Play.Do("click closeNav");
		Assert.Equal(-63.8f, Play.Get<RectTransform>("UI/Controls/Navigation").anchoredPosition.x);
		Assert.False(Play.Shown("InGame/NavCam"));
		Assert.Contains("navClosed=True", Play.Do("prefs"));
		Play.Do("click closeNav");
		Assert.Equal(74.8f, Play.Get<RectTransform>("UI/Controls/Navigation").anchoredPosition.x);
		Assert.True(Play.Shown("InGame/NavCam"));
	}

	[Fact]
	public void DayNightRunsTheClockDimsTheControlsAtNightAndSetsShadows() {
		Play.Start("Shadows=true");
		DayNight sky = Play.Get<DayNight>("InGame/SkyDome");
		// The clock starts at hour 13, and the first update reads Day. Shadows=true gives hard
		// shadows.
		Assert.Equal(13, sky.worldTimeHour);
		Play.Do("wait 0.1");
		Assert.Equal(DayNight.DayPhase.Day, sky.currentPhase);
		Assert.Equal(LightShadows.Hard, Play.Get<Light>("InGame/SkyDome/Light").shadows);
		// Time 899.9 turns to Night within half a second. The sun light goes off, the controls dim
		// to alpha 0.1, shadows stay off without the pref, and the chassis reflection drops to
		// 0.07–0.075.
		Play.Start("Time=899.9");
		Play.Do("wait 0.5");
		Assert.Equal(DayNight.DayPhase.Night, Play.Get<DayNight>("InGame/SkyDome").currentPhase);
		Assert.False(Play.Get<Light>("InGame/SkyDome/Light").enabled);
		Assert.Contains("Controls/Gas: alpha 0.1 [gas]", Play.Do("screen"));
		Assert.Equal(LightShadows.None, Play.Get<Light>("InGame/SkyDome/Light").shadows);
		Assert.InRange(Play.Get<MeshRenderer>("Iveco/Chassis").material.GetFloat("_Reflection"), 0.07f, 0.075f);
	}

	[Fact]
	public void OtherJobsMarkersShowWithin300Units() {
		Play.Start("LastPosition=8:0:200:0:0:0");
		Assert.Equal(Waypoint.Display.Normal, Play.Get<Waypoint>("MapMegaMap/Tanker/Waypoint").DisplayStyle);
		// Seven seconds from z 200 leaves Harbor's Container marker more than 300 units away, so
		// it is off. Four more seconds bring it within range.
		Play.Drive(7);
		Waypoint marker = Play.Get<Waypoint>("MapHarbor/Container/Waypoint");
		Assert.Equal(Waypoint.Display.Off, marker.DisplayStyle);
		Play.Drive(4);
		Assert.Equal(Waypoint.Display.Normal, marker.DisplayStyle);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ColourButtonSavesTheColourAndRepaintsTheTruck() {
		Play.Start();
		// Blue saves 0.1:0.2:0.8 and tints the chassis, and a saved colour is applied at the next
		// start.
		Play.Do("tap UI/Header/Colors/Blue");
		Assert.Contains("IvecoColor=0.1:0.2:0.8", Play.Do("prefs"));
		Assert.Contains("_Tint RGBA(0.1, 0.2, 0.8, 1)", Play.Do("inspect Iveco/Chassis"));
		Play.Start("IvecoColor=1:1:1");
		Assert.Contains("_Tint RGBA(1, 1, 1, 1)", Play.Do("inspect Iveco/Chassis"));
	}

	[Fact]
	public void SceneButtonsReloadTheGameRunningAndAskForTheCoinShop() {
		Play.Start();
		Play.Drive(3);
		Play.Do("key Escape");
		InitGame before = Play.Get<InitGame>("MainCamera");
		// Restart reloads the scene: a new InitGame, time running, the truck back at the origin
		// and the pause menu closed.
		Play.Do("tap UI/Pause/Restart");
		Assert.NotSame(before, Play.Get<InitGame>("MainCamera"));
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(Vector3.zero.ToString(), Play.Truck.ToString());
		Assert.False(Play.Shown("UI/Pause"));
		Play.Do("key Escape");
		// Buy reports the BuyCoins request in its output, and Cancel writes nothing.
		Assert.Contains("\"BuyCoins\" was asked for", Play.Do("tap UI/Pause/Coins/Buy"));
		Assert.Equal("", Play.Do("tap UI/Pause/Coins/Cancel"));
	}

	[Fact]
	public void AdsAndSystemUiStandInsRecordTheCalls() {
		// The counters are static and carry across tests, so each is read first and checked as a
		// difference. A start hides the system UI at least twice and the banner once. The ad flag
		// is on after 2.1 s, and each Utils.ShowAd call adds one show.
		int nav = DisableSystemUI.Calls, banner = AdmobMIRETRA.HideBannerCalls, ads = AdmobVNTIS_Interstitial.ShowCalls;
		Play.Start();
		Assert.True(DisableSystemUI.Calls >= nav + 2);
		Assert.Equal(banner + 1, AdmobMIRETRA.HideBannerCalls);
		Play.Do("wait 2.1");
		Assert.True(Play.Get<InitGame>("MainCamera").showAd);
		Utils.ShowAd();
		Assert.Equal(ads + 1, AdmobVNTIS_Interstitial.ShowCalls);
	}
}
