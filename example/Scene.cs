// Unity's part of the game: the "Game" scene and the Resources prefabs/assets, with inspector values.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scene {
	static Material Rev, Brake, Day, Night, Iveco;

	public static void Register() {
		Rev = Mat("ReverseLight"); Brake = Mat("BrakeLight"); Day = Mat("SkyDay"); Night = Mat("SkyNight");
		Iveco = Mat("Iveco");
		Iveco.SetFloat("_Reflection", 0.5f); Iveco.SetFloat("_FrezPow", 1); Iveco.SetFloat("_FrezFalloff", 2);
		Iveco.SetColor("_Tint", new Color(0.86f, 0, 0));
		Resources.Add("TruckMaterial/Iveco", Iveco);
		Resources.Add("Truck/Iveco", new Prefab(Truck));
		foreach (var n in new[] { "Container", "Tanker" }) Resources.Add("Trailer/" + n, new Prefab(() => Trailer(n)));
		Resources.Add("Other/ParkSpot", new Prefab(() => {
			var g = Sph(Obj("ParkSpot", null), 4);
			g.AddComponent<ParkSpot>();
			Wp(g.transform);
			return g;
		}));
		Resources.Add("Maps/MegaMap", new Prefab(() => Map("MegaMap",
			[("1", 0, 0, 0, "MegaMap"), ("2", 8, 200, 0, "MegaMap"), ("3", -8, 50, 0, "MegaMap")],
			[("1", 0, -14, 0, "Container", 1, 5000, "MegaMap", "Harbor", "Dock"), ("2", 8, 186, 0, "Tanker", 2, 2000, "MegaMap", "MegaMap", "Lot")],
			[("Lot", 8, 240)],
			[("RoadToHarbor", 0, 20, 280, [("MegaMap", "Harbor", true)]), ("RoadToLot", 8, 186, 240, [("MegaMap", "MegaMap", true), ("Harbor", "MegaMap", false)])],
			m => {
				Sph(Obj("GasStation", m, -8, 40), 4).AddComponent<GasStation>().isGasStation = true;
				Sph(Obj("RepairStation", m, -8, 70), 4).AddComponent<GasStation>().isGasStation = false;
				Exit(m, "ExitToHarbor", 300, "MegaMap", "Harbor");
			})));
		Resources.Add("Maps/Harbor", new Prefab(() => Map("Harbor",
			[("1", 0, 310, 0, "MegaMap"), ("2", 8, 636, 180, "Harbor")],
			[("1", 8, 650, 180, "Container", 3, 4000, "Harbor", "MegaMap", "Lot")],
			[("Dock", 0, 400)],
			[("RoadToDock", 0, 310, 400, [("MegaMap", "Harbor", true)]), ("RoadToExit", 8, 280, 650, [("Harbor", "MegaMap", false)])],
			m => {
				Sph(Obj("Wall", m, 0, 700), 3, false);
				Exit(m, "ExitToMegaMap", 270, "Harbor", "MegaMap");
			})));
		Engine.AddScene("Game", Game);
	}

	// --- helpers
	static Material Mat(string n) => new Material { name = n };
	static Sprite S(string n) => new Sprite { name = n };

	static GameObject Mk(string path, Transform p, bool ui) {
		GameObject g = null;
		foreach (var n in path.Split('/')) {
			var t = p == null ? null : p.Find(n);
			if (t != null) g = t.gameObject;
			else {
				g = ui ? new GameObject(n, typeof(RectTransform)) : new GameObject(n);
				if (p != null) g.transform.SetParent(p, false);
			}
			p = g.transform;
		}
		return g;
	}

	static GameObject Obj(string name, Transform parent, float x = 0, float z = 0, float yaw = 0, float y = 0) {
		var g = Mk(name, parent, false);
		g.transform.localPosition = new Vector3(x, y, z);
		g.transform.localRotation = Quaternion.Euler(0, yaw, 0);
		return g;
	}

	static GameObject Ui(string name, Transform parent) => Mk(name, parent, true);
	static GameObject Off(GameObject g) { g.SetActive(false); return g; }
	static Text Txt(Transform p, string name) => Ui(name, p).AddComponent<Text>();

	static GameObject Img(Transform p, string name, Sprite s = null) {
		var g = Ui(name, p);
		g.AddComponent<Image>().sprite = s;
		return g;
	}

	static GameObject Btn(Transform p, string name, string handler, Action down, Action up = null, Sprite s = null) {
		var g = Img(p, name, s);
		var h = g.AddComponent<Handler>();
		h.Name = handler; h.Down = down; h.Up = up;
		return g;
	}

	static GameObject Sph(GameObject g, float r, bool trigger = true) {
		var c = g.AddComponent<SphereCollider>();
		c.radius = r; c.isTrigger = trigger;
		return g;
	}

	static void Wp(Transform p) => Obj("Waypoint", p).AddComponent<Waypoint>().DisplayStyle = Waypoint.Display.Off;

	static void Exit(Transform m, string name, float z, string from, string to) {
		var l = Sph(Obj(name, m, 0, z), 12).AddComponent<LoadMap>();
		l.From = from; l.To = to;
	}

	// --- prefabs
	static GameObject Truck() {
		var g = Obj("Iveco", null); var t = g.transform;
		g.tag = "Truck";
		g.AddComponent<Rigidbody>();
		Sph(g, 2, false);
		var j = g.AddComponent<CharacterJoint>();
		g.AddComponent<Drivetrain>();
		g.AddComponent<CarDynamics>().controller = CarDynamics.Controller.mobile;
		g.AddComponent<MobileCarController>();
		g.AddComponent<TruckDamage>();
		g.AddComponent<ReverseLight>().reverseLights = Rev;
		var ft = Obj("FuelTank", t).AddComponent<FuelTank>();
		ft.tankCapacity = 100; ft.currentFuel = 100;
		j.connectedBody = Obj("tow_ConnectionPoint", t).AddComponent<Rigidbody>();
		Sph(Obj("TrailerConnect", t, 0, -3), 1).AddComponent<TrailerConnect>();
		Sph(Obj("ParkCollider", t, 0, 2.5f), 1);
		Obj("DashBoard", t);
		Off(Obj("Mirrors/LeftCamera", t)).AddComponent<Camera>();
		Off(Obj("Interior", t));
		var hl = Off(Obj("HeadLight", t)).transform;
		Obj("Light", hl).AddComponent<Light>();
		Obj("Lens", hl);
		Off(Obj("Lights/Reverse", t)); Off(Obj("Lights/Brake", t));
		Obj("ReverseSound", t).AddComponent<SoundManager>().reverseGear = new AudioClip { name = "reverseGear" };
		Obj("Chassis", t).AddComponent<MeshRenderer>().material = Iveco;
		return g;
	}

	static GameObject Trailer(string name) {
		var g = Obj(name, null); var t = g.transform;
		g.tag = "Trailer";
		g.AddComponent<Rigidbody>();
		Sph(g, 2.5f, false);
		var ti = g.AddComponent<TrailerInfo>();
		if (name == "Tanker") ti.CamDistance = 28;
		Obj("Anchor", t, 0, 5, 0, 1.6932f);
		for (int i = 1; i <= 2; i++) Obj("Body/Part" + i, t).AddComponent<MeshRenderer>();
		for (int i = 1; i <= 2; i++) Obj("Wheels/Wheel" + i, t).AddComponent<Wheel>().enabled = false;
		Off(Obj("Light", t));
		Wp(t);
		var cv = Obj("Canvas", t, 0, 7.12f, 0, 3);
		cv.AddComponent<LookAtCamera>();
		Txt(cv.transform, "Panel/Text");
		Obj("Icon", t); Obj("support", t);
		Sph(Obj("TrailerConnect", t, 0, 5), 1).tag = "TrailerConnectCollider";
		Obj("position", t, 0, 7.12f);
		return g;
	}

	static GameObject Map(string name,
		(string n, float x, float z, float yaw, string from)[] starts,
		(string n, float x, float z, float yaw, string trailer, int id, int value, string from, string to, string park)[] jobs,
		(string n, float x, float z)[] parks,
		(string n, float x, float z0, float z1, (string from, string to, bool rev)[] nav)[] roads,
		Action<Transform> places) {
		var m = Obj(name, null); var t = m.transform;
		foreach (var s in starts) Obj("Points/StartPoints/" + s.n, t, s.x, s.z, s.yaw).AddComponent<StartPoint>().From = s.from;
		foreach (var j in jobs) {
			var c = Obj("Points/Jobs/" + j.n, t, j.x, j.z, j.yaw).AddComponent<Job>();
			c.Trailer = j.trailer; c.JobID = j.id; c.JobValue = j.value; c.From = j.from; c.To = j.to; c.ParkSpot = j.park;
		}
		foreach (var p in parks) Obj("Points/ParkSpots/" + p.n, t, p.x, p.z);
		places(t);
		foreach (var r in roads) {
			var g = Off(Obj("Nav/" + r.n, t, r.x, r.z0));
			g.AddComponent<RoadNavigation>().Navigation = Array.ConvertAll(r.nav, v => new RoadNavigation.Nav {
				From = v.from, To = [new RoadNavigation.NavTo { To = v.to, ReverseDirection = v.rev }] });
			for (int i = 0; i < 3; i++) Obj("Arrows/Arrow" + (i + 1), g.transform, 0, (r.z1 - r.z0) * i / 2);
		}
		return m;
	}

	// --- scene
	static void Game() {
		Buttons b = null; Controls c = null;
		GameObject B(Transform p, string n, string h, Sprite s = null) => Btn(p, n, h, () => b.Click(h), null, s);
		GameObject C(Transform p, string n, string h, Sprite s = null) => Btn(p, n, h, () => c.Click(h), null, s);
		GameObject P(Transform p, string n, string h) => Btn(p, n, h, () => c.PressStart(h), () => c.PressEnd(h));
		Sprite tGrey = S("trailerGrey"), hl = S("headlight"), navL = S("navArrowLeft"), gf = S("gearForward"), ccOff = S("ccOff");

		var cam = Obj("MainCamera", null);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>(); cam.AddComponent<CarCameras>(); cam.AddComponent<CarCamerasController>(); cam.AddComponent<InitGame>();

		var ig = Obj("InGame", null).transform;
		var sky = Off(Obj("SkyDome", ig));
		var dn = sky.AddComponent<DayNight>();
		dn.hoursPerDay = 24; dn.dayCycleLength = 1440; dn.dawnTimeOffset = 3; dn.currentCycleTime = 500;
		dn.day = Day; dn.night = Night;
		dn.light = Obj("Light", sky.transform).AddComponent<Light>();
		Obj("NavCam", ig).AddComponent<Camera>();
		var msg = Obj("MessageManager", ig).AddComponent<Message>();

		// --- UI
		var ui = Ui("UI", null).transform;
		var h = Ui("Header", ui).transform;
		var gd = Ui("GasAndDamage", h).transform;
		foreach (var n in new[] { "Gas", "Health", "TrailerHealth" }) Ui(n, gd).AddComponent<Slider>().value = 1;
		Off(gd.Find("TrailerHealth").gameObject);
		B(h, "ConnectTrailer", "trailer", tGrey).AddComponent<Button>().interactable = false;
		var ja = Off(Ui("JobAccept", h)).transform;
		Txt(ja, "Destination"); Txt(ja, "JobValue");
		B(h, "HeadLight", "headlight", hl);
		var cc = C(h, "Cc", "cc", ccOff);
		B(h, "Camera", "camera");
		foreach (var (n, k) in new[] { ("Red", new Color(0.86f, 0, 0)), ("Blue", new Color(0.1f, 0.2f, 0.8f)), ("White", new Color(1, 1, 1)) })
			Img(h, "Colors/" + n).AddComponent<ChangeColor>().clr = k;

		var cs = Ui("Controls", ui).transform;
		P(cs, "Gas", "gas"); P(cs, "Break", "break");
		var ga = C(cs, "GearAuto", "gearAuto", gf);
		var wh = Img(cs, "Wheel");
		wh.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
		var gm = Off(Ui("GearManuel", cs)).transform;
		C(gm, "GearUp", "gearUp"); C(gm, "GearDown", "gearDown");
		var sb = Off(Ui("SteeringButton", cs)).transform;
		P(sb, "Left", "steerLeft"); P(sb, "Right", "steerRight");
		B(cs, "Navigation/border/closeNav/Button", "closeNav", navL);
		Ui("TouchArea", cs);

		var d = Off(Ui("BuyGas", ui)).transform;
		Txt(d, "Window/Content/Text"); B(d, "Window/Buy", "buyGas"); B(d, "Window/Close", "closeGas");
		d = Off(Ui("RepairTruck", ui)).transform;
		Txt(d, "Window/Content/Text"); B(d, "Window/Repair", "repairTruck"); B(d, "Window/Close", "closeRepair");
		d = Off(Ui("DamagedAndGasFinished", ui)).transform;
		Txt(d, "Window/Title/Text"); Txt(d, "Window/Content/Text");
		B(d, "Window/RescueGas", "resqueGas"); B(d, "Window/RescueDamage", "resqueDamage");
		Off(Ui("LoadingMap", ui));
		d = Off(Ui("Park/Completed", ui)).transform;
		Txt(d, "Text"); B(d, "Continue", "continueComplete");
		d = Off(Ui("Pause", ui)).transform;
		B(d, "Resume", "resume"); B(d, "CancelJob", "cancelJob");
		Img(d, "Restart").AddComponent<LoadSceneAndPlay>().Scene = "Game";
		foreach (var n in new[] { "Buy", "Cancel" }) Img(d, "Coins/" + n).AddComponent<NotEnoughCoins>().Button = n;
		msg.text = Txt(ui, "Message");
		msg.text.gameObject.SetActive(false);

		// --- functions
		var f = Obj("Functions", null).transform;
		b = Obj("Buttons", f).AddComponent<Buttons>();
		b.trailerGreen = S("trailerGreen"); b.trailerRed = S("trailerRed"); b.trailerGrey = tGrey;
		b.headlight = hl; b.headlightGreen = S("headlightGreen"); b.headlightBlue = S("headlightBlue");
		b.navArrowLeft = navL; b.navArrowRight = S("navArrowRight");
		c = Obj("Controls", f).AddComponent<Controls>();
		c.gearForward = gf; c.gearReverse = S("gearReverse"); c.ccOn = S("ccOn"); c.ccOff = ccOff;
		c.gearAuto = ga; c.wheel = wh; c.ccontrol = cc; c.ReverseLight = Rev; c.BrakeLight = Brake;

		Obj("Skidmarks", null).AddComponent<Skidmarks>();
		Obj("WaypointSystem", null).AddComponent<WaypointSystem>();
		RenderSettings.skybox = Day;
	}
}
