/*
 * Handles UI button presses by name through one Click method, acting on the object tagged "Truck",
 * on named UI children and on PlayerPrefs. Buying fuel, repairs and rescues deduct a cost from the
 * "Money" preference and restore full fuel or health. They then hide their panel and show the
 * dashboard and controls again. Other names cycle the camera through three views, hitch or release
 * a trailer and start a job saved in "CurrentJob", or step the headlight through three states. The
 * rest slide the navigation panel in or out, pause or resume through Time.timeScale, or cancel the
 * job. Camera index and nav state are kept in PlayerPrefs and read back in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class Buttons : MonoBehaviour {



public Sprite trailerGreen;
public Sprite trailerRed;
public Sprite trailerGrey;


/// <summary>
/// Sprites for the header headlight image in the off state, the first lit state and the second lit
/// state.
/// </summary>
public Sprite headlight;
public Sprite headlightGreen;
public Sprite headlightBlue;

/// <summary>
/// Headlight state stepped by the "headlight" button: 0 off, 1 green sprite with range 80 and spot
/// angle 80, 2 blue sprite with range 120 and spot angle 100. It starts at 0 on each load and is
/// not saved.
/// </summary>
int light = 0;	
/// <summary>
/// Camera view index from 0 to 2, loaded from the "Camera" preference in Start and advanced by the
/// "camera" button.
/// </summary>
int cn;
/// <summary>
/// True while the navigation panel is slid out of view; copied to InitGame.isNavClosed and saved as
/// "navClosed".
/// </summary>
bool navClosed=false;

/// <summary>
/// Sprites for the nav toggle button: the right arrow while the panel is closed, the left arrow
/// while it is open.
/// </summary>
public Sprite navArrowLeft;
public Sprite navArrowRight;


	void Start(){
		// The saved view is read back so the next "camera" press moves on from it; with nothing
		// saved, 0 is used.
		cn=PlayerPrefs.GetInt ("Camera", 0);
		// The value is written with bool.ToString as "True" or "False", and bool.Parse accepts
		// either case.
		navClosed=bool.Parse(PlayerPrefs.GetString("navClosed","false"));
	}

	/// <summary>
	/// Button names are compared exactly and case-sensitively; a name that matches no branch does
	/// nothing.
	/// </summary>
	public void Click(string Button){

						
						
						if (Button == "buyGas") {
							FuelTank f = GameObject.FindWithTag ("Truck").transform.FindChild ("FuelTank").GetComponent<FuelTank> ();								

							// The price is the empty share of the tank times 1000, truncated to an
							// int; capacity 100 with 25 left gives 0.75 * 1000 = 750.
							int gasAmount = (int)(((f.tankCapacity - f.currentFuel) / f.tankCapacity) * 1000);							
							// The default of 10000 applies only while no Money value has been
							// saved.
							PlayerPrefs.SetFloat ("Money", PlayerPrefs.GetFloat ("Money", 10000) - gasAmount);
							
							// Both the saved fuel and the live tank are set, so a full tank is
							// also what InitGame reads on the next load.
							PlayerPrefs.SetFloat ("Fuel", f.tankCapacity);
							f.currentFuel = f.tankCapacity;
							
							GameObject.Find ("UI").transform.FindChild ("BuyGas").gameObject.SetActive (false);							
							GameObject.FindWithTag ("Truck").transform.FindChild ("DashBoard").gameObject.SetActive (true);
							GameObject.Find ("UI").transform.FindChild ("Controls").gameObject.SetActive (true);
							
						} else if (Button == "closeGas") {						
							// Closing without buying brings back the same UI as a purchase but
							// changes neither money nor fuel.
							GameObject.Find ("UI").transform.FindChild ("BuyGas").gameObject.SetActive (false);							
							GameObject.FindWithTag ("Truck").transform.FindChild ("DashBoard").gameObject.SetActive (true);
							GameObject.Find ("UI").transform.FindChild ("Controls").gameObject.SetActive (true);

						} else if (Button == "repairTruck") {
							
							// The header health slider holds truck health from 0 to 1, with 1
							// meaning undamaged.
							Slider s = GameObject.Find ("UI/Header/GasAndDamage/Health").GetComponent<Slider> ();	
							
							// The repair cost is the missing health times 1000; a slider value of
							// 0.4 gives (1 - 0.4) * 1000 = 600.
							int repairAmount = (int)((1 - s.value) * 1000);						
							PlayerPrefs.SetFloat ("Money", PlayerPrefs.GetFloat ("Money", 10000) - repairAmount);
							
							// TruckDamage stores health, so 1 means fully repaired; InitGame loads
							// it into this slider at start.
							PlayerPrefs.SetFloat ("TruckDamage", 1);
							s.value = 1;
							
							GameObject.Find ("UI").transform.FindChild ("RepairTruck").gameObject.SetActive (false);							
							GameObject.FindWithTag ("Truck").transform.FindChild ("DashBoard").gameObject.SetActive (true);
							GameObject.Find ("UI").transform.FindChild ("Controls").gameObject.SetActive (true);
							
						} else if (Button == "closeRepair") {						
							GameObject.Find ("UI").transform.FindChild ("RepairTruck").gameObject.SetActive (false);							
							GameObject.FindWithTag ("Truck").transform.FindChild ("DashBoard").gameObject.SetActive (true);
							GameObject.Find ("UI").transform.FindChild ("Controls").gameObject.SetActive (true);
						
						} else if (Button == "resqueGas" || Button == "resqueDamage") {
						
							// Both rescue options close the same prompt, then set time and audio
							// running again below.
							GameObject.Find ("UI").transform.FindChild ("DamagedAndGasFinished").gameObject.SetActive (false);
							
							if (Button == "resqueGas") {
								FuelTank f = GameObject.FindWithTag ("Truck").transform.FindChild ("FuelTank").GetComponent<FuelTank> ();								
								f.currentFuel = f.tankCapacity;
								PlayerPrefs.SetFloat ("Fuel", f.tankCapacity);	
								// Rescue from an empty tank costs a flat 2500, whatever the tank
								// size.
								PlayerPrefs.SetFloat ("Money", PlayerPrefs.GetFloat ("Money", 10000) - 2500);
								
							} else {							
								// Rescue from damage costs a flat 3000 and restores health to 1 in
								// both the preference and the slider.
								PlayerPrefs.SetFloat ("Money", PlayerPrefs.GetFloat ("Money", 10000) - 3000);
								PlayerPrefs.SetFloat ("TruckDamage", 1f);
								GameObject.Find ("UI/Header/GasAndDamage/Health").GetComponent<Slider> ().value = 1;
							}
							
							GameObject.Find ("UI").transform.FindChild ("Controls").gameObject.SetActive (true);
							// The time scale goes back to 1, and every AudioSource in the scene is
							// unmuted, so play resumes with sound.
							Time.timeScale = 1;
							GameObject.FindWithTag ("Truck").transform.FindChild ("DashBoard").gameObject.SetActive (true);
							
							AudioSource[] audioSources = Component.FindObjectsOfType<AudioSource> ();
							foreach (AudioSource a in audioSources) {
								a.mute = false;							
							}
							
							
						} else if (Button == "camera") {							
							
							// Both components are taken from the object tagged MainCamera.
							Camera cam=GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
							CarCamerasController c=GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CarCamerasController>();
							// Views cycle 0, 1, 2 and then back to 0.
							cn++;											
							if (cn > 2)
								cn = 0;
							
							c.SetCamera (cn, GameObject.FindWithTag ("Truck").transform,false);		

							//change camera distance and height based on attached trailer

							if (cn == 0 &&
							    GameObject.FindGameObjectWithTag("Truck").GetComponent<CharacterJoint>()!=null && 
							    GameObject.FindGameObjectWithTag("Truck").GetComponent<CharacterJoint>().connectedBody.name!= "tow_ConnectionPoint") {
								
								// In view 0, when the truck's joint is connected to anything other
								// than tow_ConnectionPoint, the camera distance, height and pitch
								// come from the attached trailer's TrailerInfo.
								TrailerInfo ti = GameObject.FindGameObjectWithTag ("Truck").transform.FindChild("TrailerConnect").GetComponent<TrailerConnect>().trailer.GetComponent<TrailerInfo>();
								cam.GetComponent<CarCameras>().distance = ti.CamDistance;
								cam.GetComponent<CarCameras>().orjDistance = ti.CamDistance;
								cam.GetComponent<CarCameras>().height = ti.CamHeight;
								cam.GetComponent<CarCameras>().pitchAngle = ti.CamPitchAngle;
							}
							
							// Saved so that InitGame.Start restores this view on the next load.
							PlayerPrefs.SetInt ("Camera", cn);
							// View 1 is the close-in setup: an 80 degree field of view, a near
							// clip of 0.05, and the mirror camera and interior shown with the
							// headlight lens hidden.
							if (cn == 1) {
								cam.fieldOfView = 80;
								cam.nearClipPlane = 0.05f;
								
								GameObject.FindWithTag ("Truck").transform.FindChild ("Mirrors/LeftCamera").gameObject.SetActive (true);
								if (GameObject.FindWithTag ("Truck").transform.FindChild ("Interior")) {
									GameObject.FindWithTag ("Truck").transform.FindChild ("Interior").gameObject.SetActive (true);
								}
								// If the truck has no HeadLight/Lens child, FindChild returns null
								// and the .gameObject access throws; the empty catch lets the
								// press finish anyway.
								try {
									GameObject.FindWithTag ("Truck").transform.FindChild ("HeadLight/Lens").gameObject.SetActive (false);
								} catch {
								}
							} else {
								// Views 0 and 2 use a 60 degree field of view and a near clip of
								// 2, and undo the view 1 changes.
								cam.fieldOfView = 60;
								cam.nearClipPlane = 2;
								GameObject.FindWithTag ("Truck").transform.FindChild ("Mirrors/LeftCamera").gameObject.SetActive (false);
								
								if (GameObject.FindWithTag ("Truck").transform.FindChild ("Interior")) {
									GameObject.FindWithTag ("Truck").transform.FindChild ("Interior").gameObject.SetActive (false);
								}
								try {
									
									GameObject.FindWithTag ("Truck").transform.FindChild ("HeadLight/Lens").gameObject.SetActive (true);
								} catch {
								}
							}
							
							
						} else {
				
						// A joint connected to a body named tow_ConnectionPoint is treated as
						// unhitched, so the press hitches the trailer held by TrailerConnect. Any
						// other connected body leads to the release branch at the end.
						if (Button == "trailer") {
						
							GameObject truck = GameObject.FindWithTag ("Truck");
						
						GameObject trailer=truck.transform.Find ("TrailerConnect").GetComponent<TrailerConnect> ().trailer;
							
						if (truck.GetComponent<CharacterJoint> ().connectedBody.name == "tow_ConnectionPoint") {

							// A new job starts only when none is saved. With a job saved, only the
							// trailer flagged IsCurrent may be hitched again.
							if (PlayerPrefs.GetString ("CurrentJob", string.Empty) == string.Empty) {
								// The job is saved as six '|'-separated fields: trailer name,
								// JobID, To, JobValue, From and ParkSpot. The name is stored
								// before the "(Current)" suffix is added below, and cancelJob
								// relies on that.
								PlayerPrefs.SetString ("CurrentJob", trailer.name 
							  + "|" + trailer.GetComponent<Job> ().JobID + "|" + trailer.GetComponent<Job> ().To + 
							  "|" + trailer.GetComponent<Job> ().JobValue + "|" + trailer.GetComponent<Job> ().From + "|" + trailer.GetComponent<Job> ().ParkSpot);								
									
								// A new job starts with the trailer undamaged.
								PlayerPrefs.SetFloat ("TrailerDamage", 1);	
								
								// This message names the destination map; it is replaced below
								// when the truck is already on that map.
								string m = "Deliver trailer to " + trailer.GetComponent<Job> ().To;
									GameObject.Find ("UI/Header").transform.FindChild ("JobAccept").gameObject.SetActive (false);															
									Utils.ConnectTrailer(truck,trailer);																
																
								//set current job as Current						
								trailer.name = trailer.name + "(Current)";
								trailer.GetComponent<Job> ().IsCurrent = true;									
									
								string cMap=PlayerPrefs.GetString ("CurrentMap", string.Empty);
													
								// Moves the trailer under the truck's parent in the hierarchy.
								trailer.transform.SetParent(truck.transform.parent);

								//add parking spot waypoint
								if(cMap==trailer.GetComponent<Job>().To){
									// When the destination is the current map, a ParkSpot prefab
									// from Resources/Other is placed at the job's named spot under
									// Map<name>/Points/ParkSpots, and its waypoint is shown.
									Transform parkSpot = GameObject.Find ("Map"+cMap+"/Points/ParkSpots/"+trailer.GetComponent<Job>().ParkSpot).transform;
									GameObject ps= (GameObject) Instantiate(Resources.Load("Other/ParkSpot"), parkSpot.position ,parkSpot.rotation);
									ps.name="ParkSpot";
									ps.transform.SetParent(GameObject.Find ("Map"+cMap).transform);
									ps.transform.FindChild("Waypoint").GetComponent<Waypoint> ().DisplayStyle = Waypoint.Display.Normal;
									m="Deliver trailer to Park Spot";
								}
							
								// The message shows for 5 seconds.
								GameObject.Find("InGame/MessageManager").GetComponent<Message>().ShowMessage(m,5);
							
								//show navs
								string currentMap=PlayerPrefs.GetString ("CurrentMap");
								// Each child of Map<name>/Nav holds RoadNavigation routes. A child
								// is shown when one of its routes from the current map lists the
								// job's destination.
								GameObject cMapObject= GameObject.Find("Map"+currentMap);								
								if(cMapObject.transform.Find("Nav")){	
									
									foreach(Transform t in cMapObject.transform.Find("Nav").transform){
										RoadNavigation navRoad=t.gameObject.GetComponent<RoadNavigation>();
										
										foreach (RoadNavigation.Nav nav in navRoad.Navigation) {									 
											if (nav.From == currentMap) {									
												
												foreach (RoadNavigation.NavTo nto in nav.To) {
													
													if (nto.To == trailer.GetComponent<Job>().To) {														
														
														t.gameObject.SetActive (true);		
														// Arrows of a shown route are turned 180 degrees
														// about Y unless that destination entry has
														// ReverseDirection set.
														if(nto.ReverseDirection==false && t.Find("Arrows")){															
														foreach(Transform arrow in t.Find("Arrows").transform){//reverse arrow direction

															arrow.rotation= Quaternion.Euler(arrow.rotation.eulerAngles.x,arrow.rotation.eulerAngles.y + 180f,arrow.rotation.eulerAngles.z);
															
														}
														}																										
														// This break ends only the search through one
														// entry's destinations; the other Nav entries of the
														// same child are still checked.
														break;
													}
												}
											}									
										}										
									}																
								}


								//hide current jobs waypoint
								foreach (GameObject t in GameObject.FindGameObjectsWithTag("Trailer")) {
									// Icons of all active Trailer-tagged objects are hidden first.
									// The map's Trailer-tagged direct children are then covered
									// too, including inactive ones, which FindGameObjectsWithTag
									// skips.
									t.transform.FindChild("Icon").gameObject.SetActive(false);								
								}

								//hide other jobs waypoint
								foreach (Transform child in cMapObject.transform){			
									if (child.tag == "Trailer") {										
										child.transform.FindChild("Icon").gameObject.SetActive(false);
									}
								}

								
							}else{							
								// Re-hitching is allowed only for the job's own trailer; any other
								// trailer gets the message and stays unhitched.
								if(trailer.GetComponent<Job>().IsCurrent==true){															
									Utils.ConnectTrailer(truck,trailer);						
								}else{							
									GameObject.Find("InGame/MessageManager").GetComponent<Message>().ShowMessage("You already have a job, if you want cancel current job use pause menu",5);								
								}
									
							}											
							} else {						
							// Releasing the trailer leaves the saved job as it is.
							Utils.DisConnectTrailer (truck, trailer);
						}
					} else if (Button == "headlight") {

					
					// The header HeadLight image shows the state through overrideSprite.
					Image i=GameObject.Find("UI/Header/HeadLight").GetComponent<Image>();
					GameObject truck=GameObject.FindWithTag("Truck");
						
						// Each press moves on one state: 0 to 1, 1 to 2, 2 to 0.
						if (light == 0) {
							i.overrideSprite = headlightGreen;
							truck.transform.FindChild("HeadLight").gameObject.SetActive(true);
							truck.transform.FindChild("HeadLight/Light").GetComponent<Light>().range=80;
							truck.transform.FindChild("HeadLight/Light").GetComponent<Light>().spotAngle=80;
							truck.transform.FindChild("HeadLight/Light").GetComponent<Light>().intensity=2;
							light = 1;
							
						} else if (light == 1) {
							i.overrideSprite = headlightBlue;
							truck.transform.FindChild("HeadLight").gameObject.SetActive(true);														
							truck.transform.FindChild("HeadLight/Light").GetComponent<Light>().range=120;
							truck.transform.FindChild("HeadLight/Light").GetComponent<Light>().spotAngle=100;
							truck.transform.FindChild("HeadLight/Light").GetComponent<Light>().intensity=2;					
							light = 2;
						} else {
							truck.transform.FindChild("HeadLight").gameObject.SetActive(false);
							i.overrideSprite = headlight;
							light = 0;
						}

				} else if (Button == "continueComplete") {
						
						//remove screen
						GameObject.FindWithTag ("Truck").transform.FindChild("DashBoard").gameObject.SetActive (true);
						// Closes the completion screen and brings back the dashboard and controls.
						GameObject.Find ("UI").transform.FindChild("Controls").gameObject.SetActive (true);
						GameObject.Find("UI/Park/Completed").gameObject.SetActive(false);						
				

				} else if (Button == "closeNav") {
							
							// The panel is moved by its anchored x: -63.8 when closed and 74.8
							// when open, with y at -118.9 in both. NavCam is switched off while
							// the panel is closed.
							GameObject nav=GameObject.Find ("UI").transform.FindChild ("Controls/Navigation").gameObject;
							GameObject navCam=GameObject.Find ("InGame").transform.FindChild("NavCam").gameObject;
													
							if(navClosed==false){							
								nav.GetComponent<RectTransform>().anchoredPosition=new Vector3(-63.8f, -118.9f, 0f);
								nav.transform.FindChild("border/closeNav/Button").GetComponent<Image>().overrideSprite=navArrowRight;
								navCam.SetActive(false);							
								navClosed=true;							
							}
							else{							
								nav.GetComponent<RectTransform>().anchoredPosition=new Vector3(74.8f, -118.9f, 0f);
								nav.transform.FindChild("border/closeNav/Button").GetComponent<Image>().overrideSprite=navArrowLeft;
								navCam.SetActive(true);							
								navClosed=false;								
							}
						
						// Copied to InitGame, which stops moving NavCam while the panel is closed,
						// and saved so that both classes restore it on the next load.
						GameObject.Find("MainCamera").GetComponent<InitGame>().isNavClosed=navClosed;
						PlayerPrefs.SetString("navClosed",navClosed.ToString());
					
					} else if (Button == "pause") {
						GameObject.Find ("UI").transform.FindChild ("Pause").gameObject.SetActive (true);
						// A time scale of 0 freezes scaled time and physics; InitGame.Update skips
						// its Escape check while it is 0.
						Time.timeScale = 0;

					} else if (Button == "resume") {
						GameObject.Find ("UI").transform.FindChild ("Pause").gameObject.SetActive (false);
						Time.timeScale = 1;

					} else if (Button == "cancelJob") {
						// The job's trailer is found by its name, if it is on this map.
						string job = PlayerPrefs.GetString ("CurrentJob", string.Empty).Split ('|') [0];
						// The "(Current)" suffix matches the rename made when the job was taken.
						Utils.EndJob (GameObject.Find (job + "(Current)"));
						// Reuses the resume branch to hide the pause panel and set the time scale
						// back to 1.
						Click ("resume");
					}
				}
	}






}
