/*
 * Sets up a play session and keeps the HUD in step with the truck each frame. Awake loads the
 * saved map and links the truck to the camera, skidmark and waypoint objects. Start restores saved
 * fuel, health, camera view and nav panel state, switches to axis controls on platforms other than
 * Android, and sets showAd after two seconds. Update shows nearby job waypoints while unhitched,
 * keeps NavCam over the truck, drives the fuel slider and raises the rescue prompt when the tank
 * is empty. Position and fuel are saved on destroy, focus change and pause.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class InitGame : MonoBehaviour {



/// <summary>
/// Makes sure the rescue prompt is raised only once for each empty tank.
/// </summary>
private	bool isRescueShowing = false;
[HideInInspector]
public bool isNavClosed=false;	
	GameObject truck;

	string currentMapName = string.Empty;		
	GameObject currentTrailer;
	Transform navCam;
	FuelTank ft;
	Slider fuelSlider;

	void Awake(){

		AudioListener.volume = PlayerPrefs.GetFloat("Volume", 1f);

		// On a first run with no saved map, MegaMap is loaded.
		currentMapName = PlayerPrefs.GetString("CurrentMap", "MegaMap");	
		Utils.LoadMap(currentMapName,null);		

		truck = GameObject.FindWithTag ("Truck");



		// If one of the links below fails, the steps after it in this block are skipped and the
		// error is swallowed, so the rest of setup still runs.
		try{

		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CarCameras>().target = truck.transform;
		truck.GetComponent<CarDynamics>().skidmarks = GameObject.Find("Skidmarks").GetComponent<Skidmarks>();
		GameObject.Find("WaypointSystem").GetComponent<WaypointSystem>().Player = truck;

		}catch{}



		DisableSystemUI.DisableNavUI();

	}

	
	// Use this for initialization
	void Start () {



		GameObject.Find("InGame").transform.FindChild ("SkyDome").gameObject.SetActive (true);
		if(bool.Parse(PlayerPrefs.GetString("Shadows", "false"))==true)
			GameObject.Find ("InGame/SkyDome/Light").GetComponent<Light>().shadows= LightShadows.Hard;
		
		navCam = GameObject.Find ("InGame/NavCam").transform;

		// Time.timeScale carries over between scene loads, so a 0 left from a pause is reset here.
		if (Time.timeScale == 0)
			Time.timeScale = 1;




		DisableSystemUI.DisableNavUI();


		// Saved fuel defaults to 100 and is capped at the tank capacity; a saved 150 with capacity
		// 120 gives 120.
		float tankF = PlayerPrefs.GetFloat ("Fuel", 100f);



		ft = truck.transform.FindChild ("FuelTank").GetComponent<FuelTank> ();
		
		fuelSlider = GameObject.Find ("UI/Header/GasAndDamage/Gas").GetComponent<Slider> ();


		if (tankF > ft.tankCapacity)
			ft.currentFuel = ft.tankCapacity;
		else
			ft.currentFuel = tankF;

      

		// Truck health is restored from TruckDamage, defaulting to 1, which is undamaged.
		GameObject.Find("UI/Header/GasAndDamage/Health").GetComponent<Slider>().value= PlayerPrefs.GetFloat("TruckDamage", 1f);

		// On platforms other than Android, the mobile controller is replaced by AxisCarController
		// and the gear is set to 2.
		if (Application.platform != RuntimePlatform.Android) {
					truck.GetComponent<CarDynamics> ().controller = CarDynamics.Controller.axis;
					Destroy (truck.GetComponent<MobileCarController> ());
					truck.AddComponent<AxisCarController> ();
					truck.GetComponent<Drivetrain> ().gear = 2;					
			}




		// -1 means no view was saved, and the camera is left as the scene sets it up.
		int cn=PlayerPrefs.GetInt ("Camera", -1);



		if (cn != -1) {	
				
				Camera cam=this.GetComponent<Camera>();				
				CarCamerasController c=this.GetComponent<CarCamerasController> ();

				// A saved 3 is mapped to view 0, since Buttons only cycles 0 to 2.
				if(cn==3){
					cn=0;	
				}					

			c.SetCamera (cn, truck.transform,false);
				// These are the same view settings as the Buttons camera branch, with view 1 as
				// the close-in setup.
				if(cn==1){
					cam.fieldOfView=80f;
					cam.nearClipPlane=0.05f;		
					truck.transform.FindChild("Mirrors/LeftCamera").gameObject.SetActive(true);
					if(GameObject.FindWithTag("Truck").transform.FindChild("Interior")){
						GameObject.FindWithTag("Truck").transform.FindChild("Interior").gameObject.SetActive(true);
					}
					try{
					GameObject.FindWithTag("Truck").transform.FindChild("HeadLight/Lens").gameObject.SetActive(false);
					}catch{}
				}
				else{
					cam.fieldOfView=60f;
					cam.nearClipPlane=2f;					
					truck.transform.FindChild("Mirrors/LeftCamera").gameObject.SetActive(false);
					if(GameObject.FindWithTag("Truck").transform.FindChild("Interior")){
						GameObject.FindWithTag("Truck").transform.FindChild("Interior").gameObject.SetActive(false);
					}
					try{
					GameObject.FindWithTag("Truck").transform.FindChild("HeadLight/Lens").gameObject.SetActive(true);
					}catch{}
				}


				
		}		

		
		//open close nav

		isNavClosed=bool.Parse(PlayerPrefs.GetString("navClosed","false"));
		// Only a closed panel is set up here, using the same offset as Buttons and the right-arrow
		// sprite taken from its component.
		if (isNavClosed==true) {					
			GameObject nav = GameObject.Find ("UI").transform.FindChild ("Controls/Navigation").gameObject;			
			GameObject.Find ("InGame").transform.FindChild("NavCam").gameObject.SetActive (false);
			nav.GetComponent<RectTransform>().anchoredPosition=new Vector3(-63.8f, -118.9f, 0f);
			nav.transform.FindChild("border/closeNav/Button").GetComponent<Image>().overrideSprite=GameObject.Find("Functions/Buttons").GetComponent<Buttons>().navArrowRight;
		}

		

		StartCoroutine (setAd ());

		try{									
			AdmobMIRETRA._hideBanner ();  
		}catch{}

	}

	
	public bool showAd = false;

	public IEnumerator setAd(){
		
		// WaitForSeconds counts scaled time, so showAd becomes true two unpaused seconds after
		// Start.
		yield return new WaitForSeconds (2);			
		showAd = true;				
	}

	void Update(){

		// Waypoints of trailers that are not the current job are shown only while the joint holds
		// the tow point, and only within 300 units of the truck. The trailers are looked up each
		// frame, since a map loaded in play replaces them.
		if (truck.GetComponent<CharacterJoint> ().connectedBody.name == "tow_ConnectionPoint") {
				
			// Waypoints of trailers flagged IsCurrent are left as they are.
			foreach (GameObject t in GameObject.FindGameObjectsWithTag("Trailer")) {
				GameObject wp=(t.transform.FindChild("Waypoint")).gameObject;
				if(t.GetComponent<Job>().IsCurrent==false){					
					if(Vector3.Distance(truck.transform.position, wp.transform.position)<300){
						//show waypoint
						if(wp.GetComponent<Waypoint>().DisplayStyle==Waypoint.Display.Off){
							wp.GetComponent<Waypoint>().DisplayStyle=Waypoint.Display.Normal;
						}
											
					}else{
						//hide waypoint
						if(wp.GetComponent<Waypoint>().DisplayStyle!=Waypoint.Display.Off){
							wp.GetComponent<Waypoint>().DisplayStyle=Waypoint.Display.Off;
						}
					}
				}					
			}
		}


		if (!isNavClosed) {
			// NavCam sits 90 units above the truck, looking straight down and turned to match the
			// truck's heading.
			navCam.position = new Vector3 (truck.transform.position.x, truck.transform.position.y + 90, truck.transform.position.z);
			navCam.rotation = Quaternion.Euler (90, truck.transform.rotation.eulerAngles.y, 0);
		}

		// The rescue prompt is raised once each time the tank runs dry; fuel in the tank re-arms it.
		if (ft.currentFuel == 0) {
			// An empty tank shows the slider at exactly 0.
			fuelSlider.value=0;
			if(!isRescueShowing){
				isRescueShowing=true;
				Utils.ResqueFor("gas");				
			}

		}else{
			isRescueShowing=false;
			float f = ft.currentFuel/ft.tankCapacity;			
			// Otherwise the slider shows the filled share of the tank with a floor of 0.06; 3 of
			// 100 shows 0.06, and 50 of 100 shows 0.5.
			fuelSlider.value = f < 0.06f ?0.06f:f;			
		}

		// On Android, Escape is the back button; it pauses only when the game is not already
		// paused.
		if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape) && Time.timeScale!=0) {
			GameObject.Find ("Functions/Buttons").GetComponent<Buttons> ().Click ("pause");
		}		
	
	}

	void OnDestroy(){
		
		SaveGame ();
	}
	
	void OnApplicationFocus(){	
		DisableSystemUI.DisableNavUI();
		SaveGame ();
	}
	
	void OnApplicationPause(){		
		SaveGame ();
	}



	//Save

	void SaveGame(){
		// Any error here, such as a destroyed truck during teardown, is swallowed, so saving never
		// throws out of a lifecycle callback.
		try{
		// Position and Euler rotation are saved as six ':'-separated numbers in the order x, y, z,
		// then rotation x, y, z.
		PlayerPrefs.SetString ("LastPosition", truck.transform.position.x + ":" + truck.transform.position.y + ":" + truck.transform.position.z + ":" + 
				truck.transform.rotation.eulerAngles.x + ":" + truck.transform.rotation.eulerAngles.y + ":" + truck.transform.rotation.eulerAngles.z);

		if (ft != null)
			PlayerPrefs.SetFloat ("Fuel", ft.currentFuel);

		}catch{}	
	}

	
	
}
