/*
 * Checks what a start builds from saved prefs. This covers the map, falling back to MegaMap, and
 * the truck snapped to the nearest start point. It also covers the current job's trailer, route
 * and message, and the saved camera, fuel and minimap settings.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests {
	[Fact]
	public void NewGameStartsOnMegaMapWithTruckAtStartOneAndJobTrailers() {
		Play.Start();
		Assert.Contains("CurrentMap=MegaMap", Play.Do("prefs"));
		// A new game places the truck at the origin.
		Assert.Contains("Iveco: active, tag Truck, position (0, 0, 0)", Play.Do("inspect Iveco"));
		Assert.Contains("JobValue=5000", Play.Do("inspect MapMegaMap/Container"));
		Assert.Equal("Job Value : $ 2,000", Play.Get<Text>("MapMegaMap/Tanker/Canvas/Panel/Text").text);
		Assert.Contains("Gas: slider 1", Play.Do("screen"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SavedGameResumesAtNearestStartPointWithItsJobCameraAndMap() {
		Play.Start("LastPosition=7:0:195:0:0:0", "Fuel=50", "Camera=1", "navClosed=True", "CurrentJob=Container|1|Harbor|5000|MegaMap|Dock");
		// (7,0,195) snaps to the start point at (8,0,207.12), and the saved job's trailer comes
		// back hitched.
		Assert.Equal(new Vector3(8, 0, 207.12f).ToString(), Play.Truck.ToString());
		Assert.Contains("Gas: slider 0.5", Play.Do("screen"));
		Assert.Contains("connectedBody=Container(Current)", Play.Do("inspect Iveco"));
		Assert.Contains("Message: \"Deliver trailer to Harbor\"", Play.Do("screen"));
		Assert.True(Play.Shown("MapMegaMap/Nav/RoadToHarbor"));
		// Camera=1 is the 80-degree cab view, and navClosed=True keeps the minimap camera hidden.
		Assert.Equal(80, GameObject.Find("MainCamera").GetComponent<Camera>().fieldOfView);
		Assert.False(Play.Shown("InGame/NavCam"));
		Assert.Empty(Engine.Errors);

		// A second start in the same process must show the route from the saved job alone and run
		// at normal time.
		Play.Start("CurrentJob=Container|1|Harbor|5000|MegaMap|Dock");
		Assert.True(Play.Shown("MapMegaMap/Nav/RoadToHarbor"));
		Assert.Equal(1, Time.timeScale);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void GameSavedOnHarborStartsThereAndItsJobCanBeTaken() {
		Play.Start("CurrentMap=Harbor", "LastPosition=8:0:630:0:180:0");
		Assert.True(Play.Shown("MapHarbor"));
		// On Harbor, the saved (8,0,630) snaps to the start point (8,0,636).
		Assert.Equal(new Vector3(8, 0, 636).ToString(), Play.Truck.ToString());
		Play.Do("click gearAuto");
		Play.Drive(2);
		Play.Do("click trailer");
		// The Harbor trailer's job is bound for MegaMap, so the route shown leads to Harbor's
		// exit.
		Assert.Contains("CurrentJob=Container|3|MegaMap|4000|Harbor|Lot", Play.Do("prefs"));
		Assert.True(Play.Shown("MapHarbor/Nav/RoadToExit"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void UnknownSavedMapFallsBackToMegaMap() {
		Play.Start("CurrentMap=Atlantis");
		Assert.True(Play.Shown("MapMegaMap"));
		Assert.Contains("CurrentMap=MegaMap", Play.Do("prefs"));
	}

	[Fact]
	public void NearestStartPointTieGoesToTheLaterPoint() {
		Play.Start("LastPosition=-4:-1:25:0:0:0");
		// (-4,-1,25) lies √642 from both the origin and (-8,0,50), and the tie goes to the later
		// point.
		Assert.Equal(new Vector3(-8, 0, 50).ToString(), Play.Truck.ToString());
	}

	[Fact]
	public void CurrentTrailerIsDroppedWhereItWasLeftOrReportedOnItsMap() {
		const string job = "CurrentJob=Tanker|2|MegaMap|2000|MegaMap|Lot";
		Play.Start(job, "LastPosition=0:0:0:0:0:0", "TrailerMap=MegaMap", "LastTrailerPosition=-20:0:100:0:90:0");
		Transform trailer = GameObject.Find("Tanker(Current)").transform;
		// The trailer comes back at the saved position and yaw, marked as the current job.
		Assert.Equal("(-20, 0, 100) 90", trailer.position + " " + trailer.eulerAngles.y);
		Assert.True(trailer.GetComponent<Job>().IsCurrent);
		Assert.Contains("\"Connect trailer and deliver to Park Spot\"", Play.Do("screen"));

		Play.Start(job, "LastPosition=0:0:0:0:0:0", "TrailerMap=MegaMap", "LastTrailerPosition=0:0:-3:0:0:0");
		// Saved three units behind a truck at the origin, the trailer is placed at (0,0,15)
		// instead, while (-8,0,48) is kept as saved.
		Assert.Equal(new Vector3(0, 0, 15).ToString(), GameObject.Find("Tanker(Current)").transform.position.ToString());

		Play.Start(job, "LastPosition=0:0:0:0:0:0", "TrailerMap=MegaMap", "LastTrailerPosition=-8:0:48:0:0:0");
		Assert.Equal(new Vector3(-8, 0, 48).ToString(), GameObject.Find("Tanker(Current)").transform.position.ToString());

		Play.Start(job, "LastPosition=0:0:0:0:0:0", "TrailerMap=Harbor", "LastTrailerPosition=0:0:400:0:0:0");
		// When the trailer was left on another map, it is not created and the message names that
		// map.
		Assert.Null(GameObject.Find("Tanker(Current)"));
		Assert.Contains("\"You have left the trailer at Harbor\"", Play.Do("screen"));
	}
}
