/*
 * Plays trailer jobs from end to end. Backing onto a parked trailer offers its job, and the
 * trailer button hitches or unhitches. The job is saved as a pipe-separated CurrentJob pref, and
 * delivering to the park spot pays and clears it. Lane puts the truck where a short reverse
 * reaches a parked trailer. HarborJob seeds the Container job as already taken, so a start with
 * both begins hitched to that trailer.
 */
using UnityEngine;
using Xunit;

public class HaulingTests {
	const string Lane = "LastPosition=8:0:200:0:0:0", HarborJob = "CurrentJob=Container|1|Harbor|5000|MegaMap|Dock";

	/// <summary>
	/// The first gearAuto click switches the automatic gear so the drive runs backward, and the
	/// second switches it back. Two seconds is enough from the default start or from Lane, and
	/// longer runs pass a larger value.
	/// </summary>
	static void BackOntoTrailer(float seconds = 2) {
		Play.Do("click gearAuto");
		Play.Drive(seconds);
		Play.Do("click gearAuto");
	}

	[Fact]
	public void BackingOntoAParkedTrailerOffersItsJobAndDrivingOffHidesIt() {
		Play.Start();
		BackOntoTrailer();
		string screen = Play.Do("screen");
		Assert.Contains("ConnectTrailer: sprite trailerGreen [trailer]\n", screen);
		Assert.Contains("Destination: \"Destination : Harbor\"", screen);
		Assert.Contains("JobValue: \"Job Value : $5,000\"", screen);
		Play.Drive(2);
		// The earlier screen string stays as captured. Driving two seconds away greys the button
		// and removes the job panel.
		Assert.Contains("ConnectTrailer: sprite trailerGrey [trailer] (not interactable)", screen = Play.Do("screen"));
		Assert.DoesNotContain("JobAccept", screen);
	}

	[Fact]
	public void AcceptingHitchesTheTrailerSavesTheJobAndShowsTheRoute() {
		Play.Start();
		BackOntoTrailer();
		Play.Do("click trailer");
		Assert.Contains("CurrentJob=Container|1|Harbor|5000|MegaMap|Dock", Play.Do("prefs"));
		string screen = Play.Do("screen");
		Assert.Contains("TrailerHealth: slider 1", screen);
		Assert.Contains("ConnectTrailer: sprite trailerRed", screen);
		Assert.Contains("Message: \"Deliver trailer to Harbor\"", screen);
		Assert.True(Play.Shown("MapMegaMap/Nav/RoadToHarbor"));
		Assert.False(Play.Shown("MapMegaMap/Tanker/Icon"));
		// Hitching pulls the chase camera back to 30. After two seconds of gas the trailer has
		// moved more than 3 units forward with the truck.
		Assert.Equal(30, Play.Get<CarCameras>("MainCamera").distance);
		Transform trailer = GameObject.Find("Container(Current)").transform;
		float z = trailer.position.z;
		Play.Drive(2);
		Assert.True(trailer.position.z > z + 3);
	}

	[Fact]
	public void WithAJobTakenAnotherTrailerIsRefused() {
		// The current trailer is saved on Harbor, so it is not placed here, and backing reaches a
		// different trailer.
		Play.Start(Lane, HarborJob, "TrailerMap=Harbor", "LastTrailerPosition=0:0:400:0:0:0");
		BackOntoTrailer();
		Assert.DoesNotContain("JobAccept", Play.Do("screen"));
		Play.Do("click trailer");
		Assert.Contains("\"You already have a job, if you want cancel current job use pause menu\"", Play.Do("screen"));
		// connectedBody=tow_ConnectionPoint is the unhitched reading, as the next test shows, so
		// the refused click leaves the truck free.
		Assert.Contains("connectedBody=tow_ConnectionPoint", Play.Do("inspect Iveco"));
	}

	[Fact]
	public void UnhitchingDropsTheTrailerAndSavesWhereItStands() {
		Play.Start(Lane, HarborJob);
		Play.Do("click trailer");
		Assert.Contains("connectedBody=tow_ConnectionPoint", Play.Do("inspect Iveco"));
		// Unhitching saves the map and the trailer's position, which stays at the hitch point
		// around x 8, z 200. The pattern allows decimals after the 8.
		Assert.Contains("TrailerMap=MegaMap\n", Play.Do("prefs"));
		Assert.Matches("LastTrailerPosition=8(\\.0*[0-9]*)?:0:200", Play.Do("prefs"));
		// Without a trailer the camera comes in to 11 and the trailer health bar hides.
		Assert.Equal(11, Play.Get<CarCameras>("MainCamera").distance);
		Assert.False(Play.Shown("UI/Header/GasAndDamage/TrailerHealth"));
		// A 0.1 s wait separates the two clicks, and the second click rehitches the dropped
		// trailer.
		Play.Do("wait 0.1", "click trailer");
		Assert.Contains("connectedBody=Container(Current)", Play.Do("inspect Iveco"));
	}

	[Fact]
	public void DrivingThroughTheExitLoadsHarborAroundTheTruck() {
		Play.Start(Lane, HarborJob);
		// Eight seconds of gas from z 200 crosses MegaMap's exit. Harbor is loaded around the
		// truck, which ends past z 300, and the message points to Harbor's parking spot.
		Play.Drive(8);
		Assert.Contains("CurrentMap=Harbor", Play.Do("prefs"));
		Assert.False(Play.Shown("MapMegaMap"));
		Assert.True(Play.Shown("MapHarbor/ParkSpot") && Play.Shown("MapHarbor/Nav/RoadToDock"));
		Assert.Contains("Message: \"Deliver trailer to Parking Spot\"", Play.Do("screen"));
		Assert.True(Play.Truck.z > 300);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheJobsTrailerInItsParkSpotPaysAndCompletesTheJob() {
		Play.Start(Lane);
		// With no job taken, backing from Lane reaches the Tanker trailer, whose delivery is to a
		// park spot on the same map.
		BackOntoTrailer();
		Play.Do("click trailer");
		Assert.Contains("Message: \"Deliver trailer to Park Spot\"", Play.Do("screen"));
		// Six seconds brings it onto its spot. Completion pays $2,000 (10000 to 12000), empties
		// CurrentJob, removes the trailer and the spot, and hides the controls until
		// continueComplete.
		Play.Drive(6);
		string screen = Play.Do("screen");
		Assert.Contains("Completed/Text: \"Job completed\\nYou earned $2,000\"", screen);
		Assert.DoesNotContain("Controls/", screen);
		Assert.Contains("CurrentJob=\n", Play.Do("prefs"));
		Assert.Contains("Money=12000", Play.Do("prefs"));
		Assert.Null(GameObject.Find("Tanker(Current)"));
		Assert.Null(GameObject.Find("ParkSpot"));
		Play.Do("click continueComplete");
		Assert.True(Play.Shown("UI/Controls") && Play.Shown("Iveco/DashBoard") && !Play.Shown("UI/Park/Completed"));
	}

	[Fact]
	public void BackKeyPausesAndResumeGoesOn() {
		Play.Start();
		// Gas stays pressed through the pause, so the truck standing still proves a timeScale of 0
		// halts it, and resume carries on.
		Play.Do("press gas", "key Escape");
		Vector3 at = Play.Truck;
		Assert.True(Play.Shown("UI/Pause"));
		Assert.Equal(0, Time.timeScale);
		Play.Do("wait 1");
		Assert.Equal(at, Play.Truck);
		Play.Do("click resume", "wait 1");
		Assert.False(Play.Shown("UI/Pause"));
		Assert.True(Play.Truck.z > at.z);
	}

	[Fact]
	public void CancellingTheJobRemovesItsTrailerSoAnotherJobCanBeTaken() {
		Play.Start(Lane, HarborJob);
		// Cancelling from the pause menu also unpauses, and after a short wait the trailer is
		// gone, which frees the truck to take another job.
		Play.Do("key Escape", "click cancelJob");
		Assert.Contains("CurrentJob=\n", Play.Do("prefs"));
		Assert.Equal(1, Time.timeScale);
		Play.Do("wait 0.1");
		Assert.Null(GameObject.Find("Container(Current)"));
		BackOntoTrailer(2.8f);
		Play.Do("click trailer");
		Assert.Contains("CurrentJob=Tanker|2|MegaMap|2000|MegaMap|Lot", Play.Do("prefs"));
	}
}
