/*
 * Static helpers that run the truck-and-trailer game flow: loading a map prefab and placing the
 * truck on it, rebuilding the current job's trailer, hitching and unhitching a trailer, showing
 * the rescue panel and tinting the truck material. Scene objects are found by fixed names, child
 * paths and tags, so these methods depend on the prefab and UI hierarchies they name. State
 * between calls and between sessions lives in PlayerPrefs: CurrentMap, CurrentJob, LastPosition,
 * LastTrailerPosition, TrailerMap, Truck and the per-truck color keys. DisConnectTrailer writes
 * TrailerMap and LastTrailerPosition, ConnectTrailer clears LastTrailerPosition, and LoadMap,
 * through LoadTrailer, reads them to decide whether the trailer spawns hitched, spawns where it
 * was left, or is reported as left on another map. LoadMap pauses time while it builds the scene
 * and resumes it at the end, while ResqueFor pauses it and leaves it paused.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;

public class Utils : MonoBehaviour {

    /// <summary>
    /// Reads "&lt;Truck&gt;Color" as "r:g:b" and applies it to the _Tint of material
    /// TruckMaterial/&lt;Truck&gt;; a stored "0.2:0.5:1" gives Color(0.2, 0.5, 1), and a missing
    /// key gives the 0.86:0:0 default. Any failure, such as too few parts, an unparsable number or
    /// a material that is not found, is swallowed and leaves the material unchanged. The loaded
    /// material is the shared asset, so every renderer using it changes.
    /// </summary>
    public static void ChangeTruckColor(String Truck) {

		try {
	        String[] ColorT = PlayerPrefs.GetString(Truck + "Color",0.86f + ":0:0").Split(':');
            float r = float.Parse(ColorT[0]);
            float g = float.Parse(ColorT[1]);
            float b = float.Parse(ColorT[2]);
	        Material mat = Resources.Load("TruckMaterial/"+Truck , typeof(Material)) as Material;
	        mat.SetColor ("_Tint",new Color(r,g,b));
		} catch {
		}
    }



	public static void ShowAd()
	{
		// Asks AdmobVNTIS_Interstitial to show its interstitial right away.
		AdmobVNTIS_Interstitial._showInterstitialImmediately();
	}


    /// <summary>
    /// Only the exact string "gas" selects the out-of-gas texts and the RescueGas button; any other
    /// value, null included, selects the damage texts and the RescueDamage button. The method then
    /// mutes audio, hides the truck's DashBoard and UI/Controls, and sets Time.timeScale to 0;
    /// nothing here undoes these, so restoring sound, controls and time is left to whatever handles
    /// the rescue buttons.
    /// </summary>
    public static void ResqueFor(string reason)
    {
        Transform panel = GameObject.Find("UI").transform.FindChild("DamagedAndGasFinished");
        panel.gameObject.SetActive(true);

        if (reason == "gas")
        {
            panel.FindChild("Window/Title/Text").GetComponent<Text>().text = "Out of Gas";
            panel.FindChild("Window/Content/Text").GetComponent<Text>().text = "You run out of gas, call rescue to continue \n It will cost $2500 for rescue and gas fee\n" +
                                                                                "Buy gas before it runs out of gas to avoid rescue fee";
            panel.FindChild("Window/RescueGas").gameObject.SetActive(true);
            panel.FindChild("Window/RescueDamage").gameObject.SetActive(false);
        }
        else
        {
            panel.FindChild("Window/Title/Text").GetComponent<Text>().text = "Damaged";
            panel.FindChild("Window/Content/Text").GetComponent<Text>().text = "You truck is fully damaged, call rescue to continue \n It will cost $3000 for rescue and repair fee\n" +
                                                                                "Repair truck before it's fully damaged to avoid rescue fee";
            panel.FindChild("Window/RescueGas").gameObject.SetActive(false);
            panel.FindChild("Window/RescueDamage").gameObject.SetActive(true);
        }

        // FindObjectsOfType returns only active objects, so audio sources that become active after
        // this call are not muted.
        AudioSource[] allAudioSource = FindObjectsOfType<AudioSource>();
        foreach (AudioSource audioS in allAudioSource)
        {
            audioS.mute = true;
        }
        GameObject.FindWithTag("Truck").transform.FindChild("DashBoard").gameObject.SetActive(false);
        GameObject.Find("UI/Controls").gameObject.SetActive(false);
        // With timeScale at 0, physics and time-scaled updates stop, so the truck stays frozen
        // while the panel is open.
        Time.timeScale = 0;
    }

    /// <summary>
    /// Hitches the trailer by retargeting the truck's CharacterJoint, then switches the trailer to
    /// its hauled state and sets the HUD to show trailer health. DisConnectTrailer reverses most of
    /// these steps, but it leaves the trailer non-kinematic and its Canvas hidden.
    /// </summary>
    public static void ConnectTrailer(GameObject truck, GameObject trailer)
    {
        truck.GetComponent<CharacterJoint>().connectedBody = trailer.GetComponent<Rigidbody>();
        truck.GetComponent<CharacterJoint>().anchor = new Vector3(0.036f, 1.6932f, -2.1177f);
        // The joint anchor is a fixed point on the truck. Auto-configuration is turned off before
        // connectedAnchor is set, so Unity keeps the local position of the trailer's "Anchor"
        // child instead of computing one from where the bodies happen to be.
        truck.GetComponent<CharacterJoint>().autoConfigureConnectedAnchor = false;
        truck.GetComponent<CharacterJoint>().connectedAnchor = trailer.transform.FindChild("Anchor").transform.localPosition;
        // LoadMap spawns job trailers as kinematic; making this one dynamic lets the joint pull
        // it.
        trailer.GetComponent<Rigidbody>().isKinematic = false;

        foreach (Transform t in trailer.transform.FindChild("Body").transform) {
            t.gameObject.GetComponent<MeshRenderer>().shadowCastingMode = ShadowCastingMode.On;
            t.gameObject.GetComponent<MeshRenderer>().receiveShadows = true;
        }

        foreach (Transform t in trailer.transform.FindChild("Wheels").transform) {
            t.gameObject.GetComponent<Wheel>().enabled = true;
        }

        CarCamerasController cc = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CarCamerasController>();
        // The camera values change only when CarCamerasController.i is 0; other camera modes keep
        // their settings.
        if (cc.i == 0)
        {
			CarCameras c = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<CarCameras> ();
			c.distance = trailer.GetComponent<TrailerInfo> ().CamDistance;
			c.orjDistance = trailer.GetComponent<TrailerInfo> ().CamDistance;
			c.height = trailer.GetComponent<TrailerInfo> ().CamHeight;
			c.pitchAngle = trailer.GetComponent<TrailerInfo> ().CamPitchAngle;
			c.isTrailerAttached = true;
        }

        trailer.transform.FindChild("Light").gameObject.SetActive(true);
        // Each call adds a TruckDamage flagged as a trailer, and DisConnectTrailer destroys it
        // again.
        trailer.AddComponent<TruckDamage>().isTrailer = true;

        trailer.transform.FindChild("Waypoint").GetComponent<Waypoint>().DisplayStyle = Waypoint.Display.Off;
        trailer.transform.FindChild("Canvas").gameObject.SetActive(false);
        // Hides the job-value Canvas of every Trailer-tagged object, so no price panels show while
        // a trailer is being hauled.
        foreach (GameObject objTrailer in GameObject.FindGameObjectsWithTag("Trailer")) {
            objTrailer.transform.FindChild("Canvas").gameObject.SetActive(false);
        }

        trailer.transform.FindChild("support").gameObject.SetActive(false);
        trailer.transform.FindChild("TrailerConnect").gameObject.SetActive(false);

        // The header button becomes interactable with the red sprite; DisConnectTrailer disables
        // it and sets the grey sprite.
        GameObject.Find("UI/Header/ConnectTrailer").GetComponent<Button>().interactable = true;
        GameObject.Find("UI/Header/ConnectTrailer").GetComponent<Image>().overrideSprite = GameObject.Find("Functions/Buttons").GetComponent<Buttons>().trailerRed;

        // The truck health bar is halved in width (80.93 to 40.45) and moved from x 13.6 to -6.8
        // so TrailerHealth fits beside it; DisConnectTrailer restores both values.
        RectTransform health = GameObject.Find("UI/Header/GasAndDamage/Health").GetComponent<RectTransform>();
        health.sizeDelta = new Vector2(40.45f, 25);
        health.anchoredPosition = new Vector3(-6.8f, -11.3f, 0);
        GameObject.Find("UI/Header/GasAndDamage").transform.FindChild("TrailerHealth").gameObject.SetActive(true);

        // An empty LastTrailerPosition marks the trailer as hitched, so when the truck is next
        // spawned fresh, LoadTrailer takes its first branch and rebuilds the trailer attached to
        // the truck.
        PlayerPrefs.SetString("LastTrailerPosition", "");
    }


    /// <summary>
    /// Unhitches the trailer: it restores the trailer's parked look, points the joint back at the
    /// truck's own tow_ConnectionPoint, resets the camera and HUD, and saves where the trailer was
    /// left.
    /// </summary>
    public static void DisConnectTrailer(GameObject truck, GameObject trailer)
    {
        GameObject.Find("UI/Header/ConnectTrailer").GetComponent<Button>().interactable = false;
        foreach (Transform t in trailer.transform.FindChild("Body").transform) {
            t.gameObject.GetComponent<MeshRenderer>().shadowCastingMode = ShadowCastingMode.Off;
            t.gameObject.GetComponent<MeshRenderer>().receiveShadows = false;
        }

        foreach (Transform t in trailer.transform.FindChild("Wheels").transform)
        {
            t.gameObject.GetComponent<Wheel>().enabled = false;
        }

        // The tow_ConnectionPoint child is enabled only long enough to take its Rigidbody. LoadMap
        // compares connectedBody's name with "tow_ConnectionPoint" to tell an unhitched truck from
        // a hitched one.
        truck.transform.FindChild("tow_ConnectionPoint").gameObject.SetActive(true);
        truck.GetComponent<CharacterJoint>().connectedBody = truck.transform.FindChild("tow_ConnectionPoint").GetComponent<Rigidbody>();
        truck.GetComponent<CharacterJoint>().anchor = new Vector3(0f, 0f, 0f);
        truck.GetComponent<CharacterJoint>().autoConfigureConnectedAnchor = true;
        truck.transform.FindChild("tow_ConnectionPoint").gameObject.SetActive(false);

        trailer.transform.FindChild("Waypoint").GetComponent<Waypoint>().DisplayStyle = Waypoint.Display.Normal;
        
        trailer.transform.FindChild("support").gameObject.SetActive(true);
        trailer.transform.FindChild("TrailerConnect").gameObject.SetActive(true);

        trailer.transform.FindChild("Light").gameObject.SetActive(false);
        
        // The default camera values (distance 11, height 6, pitch -3.5) are restored only when
        // CarCamerasController.i is 0.
        CarCamerasController cc = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CarCamerasController>();
        if (cc.i == 0)
        {
			CarCameras c = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<CarCameras> ();
			c.distance = 11;
			c.orjDistance = 11;
			c.height = 6f;
			c.pitchAngle = -3.5f;
			c.isTrailerAttached = false;
        }
        Destroy(trailer.GetComponent<TruckDamage>());


        GameObject.Find("UI/Header/ConnectTrailer").GetComponent<Image>().overrideSprite = GameObject.Find("Functions/Buttons").GetComponent<Buttons>().trailerGrey;
        RectTransform health = GameObject.Find("UI/Header/GasAndDamage/Health").GetComponent<RectTransform>();
        health.sizeDelta = new Vector2(80.93f, 25);
        health.anchoredPosition = new Vector3(13.6f, -11.3f, 0);
        GameObject.Find("UI/Header/GasAndDamage").transform.FindChild("TrailerHealth").gameObject.SetActive(false);

        // TrailerMap records the map where the trailer was left; LoadTrailer compares it with
        // CurrentMap to choose between respawning the trailer here and reporting it as left
        // elsewhere.
        PlayerPrefs.SetString("TrailerMap", PlayerPrefs.GetString("CurrentMap"));
        // The position is saved as six ':'-separated numbers, position first and then Euler
        // angles; a trailer at (10, 0.5, -20) turned 90° about y gives "10:0.5:-20:0:90:0".
        // LoadTrailer reads indices 0–2 as the position and 3–5 as the rotation.
        PlayerPrefs.SetString("LastTrailerPosition", trailer.transform.position.x + ":" + trailer.transform.position.y + ":" + trailer.transform.position.z + ":" +
                                trailer.transform.rotation.eulerAngles.x + ":" + trailer.transform.rotation.eulerAngles.y + ":" + trailer.transform.rotation.eulerAngles.z);
    }



    /// <summary>
    /// Ends the current job: its trailer is unhitched if hitched and removed with the park spot,
    /// and the saved job is cleared.
    /// </summary>
    public static void EndJob(GameObject trailer)
    {
        GameObject truck = GameObject.FindWithTag("Truck");
        // The trailer is unhitched only when the joint is connected to its Rigidbody. That call
        // also writes TrailerMap and LastTrailerPosition, and both stay set after CurrentJob is
        // cleared.
        if (trailer && truck.GetComponent<CharacterJoint>().connectedBody == trailer.GetComponent<Rigidbody>()) { DisConnectTrailer(truck, trailer); }
        if (trailer) { Destroy(trailer); }
        GameObject parkSpot = GameObject.Find("ParkSpot");
        if (parkSpot) { Destroy(parkSpot); }
        // LoadMap reads an empty CurrentJob as "no job": no trailer is rebuilt, no park spot or
        // route is set up, and job trailers keep their icons.
        PlayerPrefs.SetString("CurrentJob", string.Empty);
    }

    /// <summary>
    /// Builds the named map and puts the truck on it; with an active job it also sets up the
    /// trailer, park spot and route, then spawns the job trailers and shows a message. An existing
    /// truck is repositioned only when setNewPos is left null.
    /// </summary>
    public static void LoadMap(String mapName, String from, bool? setNewPos = null)
    {

        string newTitle = null;
        Time.timeScale = 0;
 
        GameObject truck = GameObject.FindWithTag("Truck");
        // Destroy is deferred to the end of the frame, so the old map's objects can still be found
        // by name or tag for the rest of this call.
        if (from != null) { Destroy(GameObject.Find("Map" + from)); }

        // CurrentMap is set before LoadTrailer runs, so its TrailerMap comparison sees the map
        // being loaded.
        PlayerPrefs.SetString("CurrentMap", mapName);
        GameObject map;
        try
        {
            // For a missing map, Resources.Load returns null and Instantiate throws, so the catch
            // loads MegaMap and records it as CurrentMap; if MegaMap also fails, the exception
            // leaves this method with timeScale still at 0.
            map = (GameObject)Instantiate(Resources.Load("Maps/" + mapName));
            map.name = "Map" + mapName;
        }
        catch {

            //This will load default map if the load Map name is not found
            mapName = "MegaMap";
            map = (GameObject)Instantiate(Resources.Load("Maps/" + mapName));
            map.name = "Map" + mapName;
            PlayerPrefs.SetString("CurrentMap", mapName);
        }

        
        



        GameObject startPoints = map.transform.FindChild("Points/StartPoints").gameObject;
        Vector3 pos = new Vector3();
        Quaternion rot = new Quaternion();

        //To get the repositioned truck;
        StartPoint startPoint = null;
        bool reposTruck = false;
        String lastPos = PlayerPrefs.GetString("LastPosition", string.Empty);
        if (lastPos != string.Empty)
        {
            string[] Pos = lastPos.Split(':');
            // LastPosition is "x:y:z" with y raised by 1, so "100:2:50" gives (100, 3, 50). This
            // point only selects the nearest child of StartPoints; the truck is placed on that
            // start point, not at the saved coordinates.
            pos = new Vector3(float.Parse(Pos[0]), (float.Parse(Pos[1]) + 1), float.Parse(Pos[2]));

            float? lastclosestDistance = null;
            Vector3? closestPos = null;
            Quaternion ClosestRot = new Quaternion();

            foreach (Transform t in startPoints.transform) {
                float currentDistance = Vector3.Distance(t.position, pos);
                // The first child seeds the minimum, so it always passes the <= test.
                if (!lastclosestDistance.HasValue) { lastclosestDistance = currentDistance; }
                // Uses <=, so when distances tie the later child wins; startPoint ends up as the chosen
                // point's StartPoint.
                if (lastclosestDistance.HasValue && currentDistance <= lastclosestDistance.Value)
                {
                    lastclosestDistance = currentDistance;
                    closestPos = t.position;
                    ClosestRot = t.rotation;
                    startPoint = t.gameObject.GetComponent<StartPoint>();
                }
            }
            if (closestPos.HasValue)
            {
                pos = closestPos.Value;
                rot = ClosestRot;
                reposTruck = true;
            }
        }

        // Child "1" of StartPoints is used when there is no saved position or no start point to
        // compare, so it must exist.
        if (!reposTruck)
        {
            Transform StartPos = startPoints.transform.FindChild("1");
            pos = StartPos.position;
            rot = StartPos.rotation;
            startPoint = StartPos.GetComponent<StartPoint>();
        }


        //Instantiate or Truck in the start points if its created for the first time (and connect the current trailer)
        if (truck == null)
        {
            // The truck prefab comes from Truck/<Truck key>, with "Iveco" as the default. It is
            // named after that key so that ChangeTruckColor(truck.name) on later loads finds the
            // same color key and material.
            String currTruck = PlayerPrefs.GetString("Truck", "Iveco");
            truck = (GameObject)Instantiate(Resources.Load("Truck/" + currTruck), pos, rot);
            truck.name = currTruck;
            truck.transform.FindChild("tow_ConnectionPoint").gameObject.SetActive(false);
            if (PlayerPrefs.GetString("CurrentJob", string.Empty) != String.Empty)
            {
                newTitle = LoadTrailer(truck, pos);
            }

			ChangeTruckColor(currTruck);
        }
        else
        {
			ChangeTruckColor(truck.name);
            // Only a null setNewPos moves an existing truck; true and false both leave it where it
            // is.
            if (!setNewPos.HasValue)
            {
                // A connectedBody other than tow_ConnectionPoint means a trailer is hitched. The
                // trailer is moved to the start point and the truck to the trailer's "position"
                // child, so the pair stays coupled.
                if (truck.GetComponent<CharacterJoint>().connectedBody.name != "tow_ConnectionPoint")
                {
                    GameObject trailer = truck.transform.FindChild("TrailerConnect").GetComponent<TrailerConnect>().trailer;
                    trailer.transform.position = pos;

                    //Move trailer so the that it's connected to the truck
                    Transform positionTransform = trailer.transform.FindChild("position");
	
                    truck.transform.position = new Vector3(positionTransform.transform.position.x, positionTransform.transform.position.y, positionTransform.transform.position.z);
                }
                else
                {
                    // An unhitched truck is moved alone; with a job, LoadTrailer then decides
                    // whether the trailer is rebuilt on this map.
                    truck.transform.position = pos;
                    if (PlayerPrefs.GetString("CurrentJob", string.Empty) != String.Empty)
                    {
                        newTitle = LoadTrailer(truck, pos);
                    }
                }
            }
        }


        //instantiate Park Spot if the player is delvering
        if (PlayerPrefs.GetString("CurrentJob", string.Empty) != String.Empty)
        {
            //Turn off the trailer icon
            foreach (GameObject objTrailer in GameObject.FindGameObjectsWithTag("Trailer")) {
                objTrailer.transform.FindChild("Icon").gameObject.SetActive(false);
            }

            // CurrentJob has the form "trailer|JobID|To|JobValue|From|ParkSpot". For
            // "Box|7|Port|12000|Farm|P2", the destination map is "Port" and the park spot is
            // Points/ParkSpots/P2.
            string[] CurrentJobDetail = PlayerPrefs.GetString("CurrentJob", string.Empty).Split('|');
            string delTo = CurrentJobDetail[2];
            if (mapName == delTo)
            {
                // The park spot exists only on the destination map and is parented to it; EndJob
                // finds it by the name "ParkSpot".
                Transform PSpot = map.transform.FindChild("Points/ParkSpots/" + CurrentJobDetail[5]).transform;
                GameObject ParkSpot = (GameObject)Instantiate(Resources.Load("Other/ParkSpot"), PSpot.position, PSpot.rotation);
                ParkSpot.name = "ParkSpot";
                ParkSpot.transform.FindChild("Waypoint").GetComponent<Waypoint>().DisplayStyle = Waypoint.Display.Normal;
                ParkSpot.transform.SetParent(map.transform);
                // Title priority: LoadTrailer's message first, then the park-spot message on the
                // destination map, then "Deliver trailer to <destination>".
                if (newTitle == null) { newTitle = "Deliver trailer to Parking Spot"; }
            }
            if (newTitle == null) { newTitle = "Deliver trailer to " + CurrentJobDetail[2]; }




            //Find the way to destination
            if (map.transform.FindChild("Nav"))
            {
                // When the map is loaded without a "from" map, the route origin comes from the
                // chosen start point, or start point "1" when there is no saved position.
                string NavFrom = (from == null ? startPoint.From : from);
                // Every Nav child whose RoadNavigation lists an entry from NavFrom to delTo is
                // activated. The break only leaves the To list, so several routes can be turned
                // on.
                foreach (Transform nav in map.transform.FindChild("Nav").transform) {
                    RoadNavigation navRoad = nav.gameObject.GetComponent<RoadNavigation>();
                    foreach (RoadNavigation.Nav entry in navRoad.Navigation)
                    {
                        if (entry.From == NavFrom)
                        {
                            foreach (RoadNavigation.NavTo fnav in entry.To)
                            {
                                if (fnav.To == delTo)
                                {
                                    nav.gameObject.SetActive(true);
                                    // Arrows are turned 180° about y when ReverseDirection is
                                    // false, so a yaw of 30° becomes 210°; their authored
                                    // direction is kept only on reverse routes.
                                    if (fnav.ReverseDirection == false && nav.FindChild("Arrows"))
                                    {
                                        foreach (Transform arrow in nav.FindChild("Arrows").transform) {
                                            arrow.rotation = Quaternion.Euler(arrow.rotation.eulerAngles.x, arrow.rotation.eulerAngles.y + 180, arrow.rotation.eulerAngles.z);
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        


        //Gather Jobs in the city if it has any
        if (map.transform.FindChild("Points/Jobs"))
        {
            // Each Job marker under Points/Jobs becomes a parked trailer built from
            // Trailer/<Trailer>, with shadows off and kept kinematic until ConnectTrailer hitches
            // it.
            GameObject Jobs = map.transform.FindChild("Points/Jobs").gameObject;
            foreach (Transform t in Jobs.transform) {
                Job jb = t.GetComponent<Job>();

                GameObject trailer = (GameObject)Instantiate(Resources.Load("Trailer/" + jb.Trailer), t.position, t.rotation);
                foreach (Transform t1 in trailer.transform.FindChild("Body").transform) {
                    t1.gameObject.GetComponent<MeshRenderer>().shadowCastingMode = ShadowCastingMode.Off;
                    t1.gameObject.GetComponent<MeshRenderer>().receiveShadows = false;
                }
                trailer.GetComponent<Rigidbody>().isKinematic = true;

                trailer.name = jb.Trailer;
                // Because the trailer is a child of the map, it is destroyed along with the map on
                // the next LoadMap.
                trailer.transform.SetParent(map.transform);
                if (PlayerPrefs.GetString("CurrentJob", string.Empty) != String.Empty)
                {
                    trailer.transform.FindChild("Icon").gameObject.SetActive(false);
                }


                // IsCurrent is not set here, unlike on the trailer that LoadTrailer builds.
                Job newJob = trailer.AddComponent<Job>();
                newJob.JobID = jb.JobID;
                newJob.JobValue = jb.JobValue;
                newJob.ParkSpot = jb.ParkSpot;
                newJob.From = jb.From;
                newJob.To = jb.To;

                // N0 adds group separators and drops decimals; under a culture that uses commas,
                // 12500 becomes "Job Value : $ 12,500".
                trailer.transform.FindChild("Canvas/Panel/Text").GetComponent<Text>().text = "Job Value : $ " + jb.JobValue.ToString("N0");
                trailer.transform.FindChild("Canvas").gameObject.SetActive(false);
            }
        }



        // Time resumes before the message is shown.
        Time.timeScale = 1;
        if (newTitle != null) {
            GameObject.Find("InGame/MessageManager").GetComponent<Message>().ShowMessage(newTitle,4);
        }
    }

    /// <summary>
    /// Rebuilds the current job's trailer from PlayerPrefs and returns a message title or null. An
    /// empty LastTrailerPosition means the trailer was hitched or the job is new, so it is spawned
    /// at pos and hitched. A TrailerMap equal to CurrentMap means it was left on this map, so it is
    /// spawned there unhitched. Otherwise only the map where it was left is reported.
    /// </summary>
    static String LoadTrailer(GameObject truck, Vector3 pos) {
        string newTitle = null;
        string trailerPos = PlayerPrefs.GetString("LastTrailerPosition", string.Empty);
        //Game start (first timer)
        if (trailerPos == String.Empty)
        {
            string[] jobDetails = PlayerPrefs.GetString("CurrentJob", string.Empty).Split('|');
            string trailer = jobDetails[0];
            GameObject currentTrailer = (GameObject)Instantiate(Resources.Load("Trailer/" + trailer), pos, truck.transform.rotation);
            currentTrailer.name = trailer + "(Current)";

            //Re-positioned the truck to connect the trailer
            Transform position = currentTrailer.transform.FindChild("Canvas");
            // The truck takes the x and z of the trailer's Canvas child and keeps pos.y before
            // ConnectTrailer joins the two.
            truck.transform.position = new Vector3(position.transform.position.x, pos.y, position.transform.position.z);


            ConnectTrailer(truck, currentTrailer);
            truck.transform.FindChild("TrailerConnect").GetComponent<TrailerConnect>().trailer = currentTrailer;
            // The Job fields come from CurrentJob indices 1 to 5 (JobID, To, JobValue, From,
            // ParkSpot), and int.Parse throws on a non-numeric id or value.
            currentTrailer.AddComponent<Job>().JobID = int.Parse(jobDetails[1]);
            currentTrailer.GetComponent<Job>().To = jobDetails[2];
            currentTrailer.GetComponent<Job>().JobValue = int.Parse(jobDetails[3]);
            currentTrailer.GetComponent<Job>().From = jobDetails[4];
            currentTrailer.GetComponent<Job>().ParkSpot = jobDetails[5];
            currentTrailer.GetComponent<Job>().IsCurrent = true;           

            // The TrailerHealth slider is restored from the saved TrailerDamage, which is full (1)
            // when unset.
            GameObject.Find("UI/Header/GasAndDamage/TrailerHealth").GetComponent<Slider>().value = PlayerPrefs.GetFloat("TrailerDamage", 1f);
        }
        //If the trailer has been loaded in the same map before
        else if (PlayerPrefs.GetString("TrailerMap") == PlayerPrefs.GetString("CurrentMap"))
        {
            string[] jobDetails = PlayerPrefs.GetString("CurrentJob", string.Empty).Split('|');
            string trailer = jobDetails[0];
            string[] trailerPos2 = trailerPos.Split(':');

            Vector3 position = new Vector3(float.Parse(trailerPos2[0]), float.Parse(trailerPos2[1]), float.Parse(trailerPos2[2]));
            //Shift the trailer away from overlapping objects
            int countObj = Array.FindAll(Physics.OverlapSphere(position, 10f), c => c.attachedRigidbody != null).Length;
            int lastRepositionScale = 1;
            // Steps the trailer along +z by 3 units until no body (a collider with a rigidbody,
            // such as the truck or a trailer) lies within 10 units; the ground is not counted. It tries
            // z+3 to z+42 and stops after 14 tries even if the spot is still blocked.
            while (countObj != 0) {
                position = new Vector3(float.Parse(trailerPos2[0]), float.Parse(trailerPos2[1]), float.Parse(trailerPos2[2]) + (lastRepositionScale * 3));
                countObj = Array.FindAll(Physics.OverlapSphere(position, 10f), c => c.attachedRigidbody != null).Length;
                lastRepositionScale += 1;
                if (lastRepositionScale >= 15) { countObj = 0; }
            }
            // Only the position is shifted; the rotation uses the saved Euler angles 3–5
            // unchanged.
            GameObject currentTrailer = (GameObject)Instantiate(Resources.Load("Trailer/" + trailer), position, Quaternion.Euler(new Vector3(float.Parse(trailerPos2[3]), float.Parse(trailerPos2[4]), float.Parse(trailerPos2[5]))));
            currentTrailer.name = trailer + "(Current)";
  
            currentTrailer.AddComponent<Job>().JobID = int.Parse(jobDetails[1]);
            currentTrailer.GetComponent<Job>().To = jobDetails[2];
            currentTrailer.GetComponent<Job>().JobValue = int.Parse(jobDetails[3]);
            currentTrailer.GetComponent<Job>().From = jobDetails[4];
            currentTrailer.GetComponent<Job>().ParkSpot = jobDetails[5];
            currentTrailer.GetComponent<Job>().IsCurrent = true;

            // The trailer is left unhitched, with its waypoint shown and its price panel hidden,
            // so it can be found and reconnected.
            currentTrailer.transform.FindChild("Waypoint").GetComponent<Waypoint>().DisplayStyle = Waypoint.Display.Normal;
            currentTrailer.transform.FindChild("Canvas").gameObject.SetActive(false);
            newTitle = "Connect trailer and deliver to Park Spot";
        }
        //If the trailer has been delivered to a certain place
        else
        {
            newTitle = "You have left the trailer at " + PlayerPrefs.GetString("TrailerMap", string.Empty);
            string[] jobDetails = PlayerPrefs.GetString("CurrentJob", string.Empty).Split('|');
            // Any object already named "<trailer>(Current)" is destroyed, so the trailer that was
            // left elsewhere does not appear on this map.
            if (GameObject.Find(jobDetails[0] + "(Current)")) { Destroy(GameObject.Find(jobDetails[0] + "(Current)")); }         
        }

        //Turn off the trailers' price panels
		foreach (GameObject objTrailer in GameObject.FindGameObjectsWithTag ("Trailer")) {
			// This covers trailers present at this point; job trailers that LoadMap spawns
			// afterwards hide their own Canvas.
			objTrailer.transform.FindChild("Canvas").gameObject.SetActive(false);
		}

        // Only the first branch returns null, in which case LoadMap picks its own title.
        return newTitle;
    }
}
