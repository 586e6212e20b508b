/*
 * Turns UI button events, touches and device tilt into throttle, brake, gear and steering values
 * on the truck's MobileCarController, and also switches reverse lights, reverse sound and the
 * cruise-control icon. Start looks up the truck, camera and UI objects and reads the saved
 * preferences, so it has to run before any button handler or Update uses cc, dt or reverse. Click
 * handles one-shot buttons, while PressStart and PressEnd handle buttons that are held down. Each
 * frame, Update steers in one of three modes chosen by the "Steering" preference. Cruise control
 * shares the throttle flag with the gas button and swaps the drivetrain RPM limits for fixed
 * values.
 */
using UnityEngine;
using UnityEngine.UI;

public class Controls : MonoBehaviour {

	public Sprite gearForward;
	public Sprite gearReverse;
	public Sprite ccOn;
	public Sprite ccOff;
	
	public GameObject gearAuto;
	public GameObject wheel;
	public GameObject ccontrol;
	public Material ReverseLight;
	public Material BrakeLight;
    
    private CarCamerasController camController;
	private AudioSource reverse;
	private Drivetrain dt;
	private MobileCarController cc;
	private CarCameras ccam;
	/// <summary>
	/// Cruise-control state; CCOnOff keeps it in step with the throttle flag and the drivetrain
	/// limits.
	/// </summary>
	private bool isOnCC = false;
	
	
	private bool _gearReverse = false;
	private bool wheelBeingHeld = false;
	/// <summary>
	/// Finger id of the touch that grabbed the wheel; while the wheel is held, only this touch
	/// turns it.
	/// </summary>
	private int touchId = -1;
	/// <summary>
	/// Steering mode from the "Steering" preference: 0 is the touch wheel, 1 is the accelerometer
	/// and 2 is the left/right buttons; for any other value Update leaves steering alone.
	/// </summary>
	[HideInInspector]
	public int steering = 0;
    private bool steerLeft = false;
	private bool steerRight = false;

	/// <summary>
	/// Wheel lock in degrees each way; at 500 the wheel can turn past a full revolution, and SSteer
	/// is wheelAngle divided by this value.
	/// </summary>
	private float maximumAngle = 500.0f;
	private Vector2 deltaPivot = Vector2.zero;
	/// <summary>
	/// Degrees per second that a released wheel spins back toward zero; at 60 fps this is about 8.3
	/// degrees a frame.
	/// </summary>
	private float wheelFreeSpeed = 500.0f;
    
    /// <summary>
    /// Drivetrain RPM limits saved in Start so that switching cruise off can restore them.
    /// </summary>
    private float orjmaxPowerRPM = 0;
    private float orjmaxTorqueRPM = 0;

    private float wheelAngle = 0;
    /// <summary>
    /// Wheel hit rectangle in GUI coordinates with a top-left origin, while wheelCenter is in touch
    /// coordinates with a bottom-left origin; SetWheel fills both.
    /// </summary>
    private Rect wheelPosition = Rect.MinMaxRect(0, 0, 0, 0);
    private Vector2 wheelCenter = Vector2.zero;
    /// <summary>
    /// Unsigned angle of the holding touch on the previous frame; the frame-to-frame difference
    /// turns the wheel.
    /// </summary>
    private float wheelTempAngle = 0;
	
	public void Click(string button){
		switch(button){
			case "gearAuto":		
			CCOnOff(false);
			
			// Cruise is cancelled first, so changing direction never keeps the raised RPM limits
			// or a held throttle.
			_gearReverse = !_gearReverse;
			cc.reverseDirection = _gearReverse;
			
			if(!_gearReverse){
					// The camera yaw turns to 180 for reversing only when the "Camera" preference
					// is 0.
					if(PlayerPrefs.GetInt("Camera",0) == 0){
						ccam.x = 0;
					}
					gearAuto.GetComponent<Image>().overrideSprite = gearForward;
					reverse.Stop();
					
				GameObject.FindWithTag("Truck").transform.FindChild("Lights/Reverse").gameObject.SetActive(false);
				ReverseLight.SetFloat("_Intensity",0);
			} else {
			if(PlayerPrefs.GetInt("Camera",0) == 0){
					ccam.x = 180;
					}
					gearAuto.GetComponent<Image>().overrideSprite = gearReverse;
					reverse.Play();
				
				GameObject.FindWithTag("Truck").transform.FindChild("Lights/Reverse").gameObject.SetActive(true);
				ReverseLight.SetFloat("_Intensity",1);
            }			
			break;
			
			case "gearUp":
			cc._gearUp = true;
			break;
			
			case "gearDown":
			cc._gearDown = true;
			break;
			
			case "cc":
			// Toggles the flag, then CCOnOff applies the matching throttle, limits and icon.
			isOnCC = !isOnCC;
			CCOnOff(isOnCC);
			break;
		}
			
	}
	
	public void PressStart(string button){
		switch(button){
			case "gas":
			// Pressing gas cancels cruise, which restores the original RPM limits before manual
			// throttle takes over.
			CCOnOff(false);
			cc._throttle = true;
			cc._break = false;
			break;
			
			case "break":
			cc._break = true;
			cc._throttle = false;
			GameObject.FindWithTag("Truck").transform.FindChild ("Lights/Brake").gameObject.SetActive (true);
			BrakeLight.SetFloat("_Intensity",1);
			
			break;
			
			case "steerLeft":
				steerLeft = true;
				break;
				
			case "steerRight":
				steerRight = true;
				break;
		}
	}
	
	public void PressEnd(string button){
		switch(button){
			case "gas":
			// With cruise active, releasing gas keeps the throttle on.
			if(!isOnCC) cc._throttle = false;
			break;
			
			case "break":
			cc._break = false;
			GameObject.FindWithTag("Truck").transform.FindChild ("Lights/Brake").gameObject.SetActive (false);
			BrakeLight.SetFloat("_Intensity",0);
			break;
			
			case "steerLeft":
				steerLeft = false;
				break;
				
			case "steerRight":
				steerRight = false;
				break;
		}
	}
	
	void CCOnOff(bool isOn){
		if(!isOn){
			isOnCC = false;
			cc._throttle = false;
			dt.maxPowerRPM = orjmaxPowerRPM;
			dt.maxTorqueRPM = orjmaxTorqueRPM;
			ccontrol.GetComponent<Image>().overrideSprite = ccOff;
		} else {	
			isOnCC = true;
			// While cruise is on, fixed limits of 900 and 500 replace the drivetrain's own, and
			// the throttle stays held.
			dt.maxPowerRPM = 900;
			dt.maxTorqueRPM = 500;
			cc._throttle = true;
			ccontrol.GetComponent<Image>().overrideSprite = ccOn;
		}
	}
	
	void Start () {
		// The truck is found by tag again on each lookup, so every one of these needs an object
		// tagged "Truck".
		dt = GameObject.FindWithTag("Truck").GetComponent<Drivetrain>();
		reverse = GameObject.FindWithTag("Truck").transform.FindChild("ReverseSound").GetComponent<AudioSource>();
        camController = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CarCamerasController>();
		
		
		if(PlayerPrefs.GetInt("ManualGear",0) == 1){
			dt.automatic = false;
			GameObject.Find("UI/Controls").transform.FindChild("GearManuel").gameObject.SetActive(true);
			GameObject.Find("UI/Controls").transform.FindChild("GearAuto").gameObject.SetActive(false);
		}
		if(PlayerPrefs.GetInt("RevLimiter",0) == 1){
			dt.revLimiter = true;
		}
		
        // Saved before any cruise change, so these hold the truck's own limits.
        orjmaxPowerRPM = dt.maxPowerRPM;
        orjmaxTorqueRPM = dt.maxTorqueRPM;

		steering = PlayerPrefs.GetInt("Steering",0);
		cc = GameObject.FindWithTag("Truck").GetComponent<MobileCarController>();
		ccam = GameObject.FindWithTag("MainCamera").GetComponent<CarCameras>();
		if(steering == 0){
			SetWheel();
		}else if(steering == 1){
			wheel.gameObject.SetActive(false);
		}else if(steering == 2){
			wheel.gameObject.SetActive(false);
			GameObject.Find("UI/Controls").transform.FindChild("SteeringButton").gameObject.SetActive(true);
		}
		
		// Overrides whatever was assigned in the inspector with the scene object.
		ccontrol = GameObject.Find("UI/Header/Cc");
	}
	
	void Update () {
		if(steering == 0){ // TOUCH WHEEL
            SteerTouch();
		}else if(steering == 1){ // ACCELEROMETER
			// Tilt is scaled by 2.5 and clamped, so an x of 0.4 already gives full lock; the Lerp
			// at 5 times deltaTime smooths the jitter.
			cc.SSteer = Mathf.Lerp(cc.SSteer,Mathf.Clamp(Input.acceleration.x *2.5f, -1f, 1f),Time.deltaTime *5f);
			if(camController.i == 2){
				ccam.z = 0f;
			}else{
				// Rolls the camera against the steering, by 20 degrees at full lock, except when
				// the camera controller's i is 2.
				ccam.z = (-1*(cc.SSteer*20));
			}
		}else if(steering == 2){ // BUTTONS
			// If both buttons are held, left wins; with neither held, steering eases back to 0.
			if(steerLeft){
				cc.SSteer = Mathf.Lerp(cc.SSteer,-1,2f*Time.deltaTime);
			}else if(steerRight){
				cc.SSteer = Mathf.Lerp(cc.SSteer,1,2f*Time.deltaTime);
			}
			else if(!steerRight && !steerLeft){
				cc.SSteer = Mathf.Lerp(cc.SSteer,0,2f*Time.deltaTime);
			}
		}
    }

    /// <summary>
    /// Turns the on-screen wheel by the change in the holding finger's angle around wheelCenter,
    /// clamps it to ±maximumAngle, and once released spins it back toward zero before mapping it
    /// onto SSteer.
    /// </summary>
    void SteerTouch() {
        if (wheelBeingHeld) {
            Vector2 tPos = new Vector2();
            // Looks up the holding finger's current position; when that touch ends or is
            // cancelled, the wheel is let go on this frame.
            foreach (Touch t in Input.touches) {
                if (t.fingerId == touchId) {
                    tPos = t.position;
                    if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) {
                        wheelBeingHeld = false;
                    }
                }
            }
            // Vector2.Angle returns an unsigned angle from 0 to 180, so the left/right test below
            // supplies the direction.
            float nTempAngle = Vector2.Angle(Vector2.up, tPos- wheelCenter);

            // A 20 pixel dead zone round the centre, where small finger moves would cause large
            // angle jumps.
            if (Vector2.Distance(tPos, wheelCenter) > 20f) {
                if (tPos.x > wheelCenter.x) {
                    // Example: on the right side, moving from 30 to 40 degrees off vertical gives
                    // wheelAngle -= 10, which turns the wheel clockwise.
                    wheelAngle -= nTempAngle - wheelTempAngle;
                } else {
                    wheelAngle += nTempAngle - wheelTempAngle;
                }
            }

            if (wheelAngle > maximumAngle) {
                wheelAngle = maximumAngle;
            } else if (wheelAngle < -maximumAngle) {
                wheelAngle = -maximumAngle;
            }

            wheelTempAngle = nTempAngle;
        } else {
            foreach (Touch t in Input.touches) {
                if (t.phase == TouchPhase.Began) {
                    // Touch y is flipped with Screen.height to match the GUI-space rectangle.
                    if (wheelPosition.Contains(new Vector2(t.position.x, Screen.height - t.position.y))) {
                        wheelBeingHeld = true;
                        wheelTempAngle = Vector2.Angle(Vector2.up, t.position - wheelCenter);
                        touchId = t.fingerId;
                    }
                }
            }
            if (!Mathf.Approximately(0, wheelAngle)) {
                float angle = wheelFreeSpeed * Time.deltaTime;
                if (Mathf.Abs(angle) > Mathf.Abs(wheelAngle)) {
                    wheelAngle = 0;
                    // Snapping to zero returns before the rotation and SSteer are set, so the zero
                    // reaches both on the next frame.
                    return;
                } else if (wheelAngle > 0) {
                    wheelAngle -= angle;
                } else {
                    wheelAngle += angle;
                }
            }
        }
        wheel.transform.rotation = Quaternion.Euler(0, 0, wheelAngle);
        // Negated so that a wheel at -250 degrees gives SSteer 0.5.
        cc.SSteer = (wheelAngle / maximumAngle) * -1f;
	}
	
	/// <summary>
	/// Places the wheel's hit area 10 scaled units from the bottom-left corner. Example: a 200 by
	/// 200 rect at scale 1 on a 1080-high screen gives the rect (10, 870, 200, 200) and the centre
	/// (110, 110).
	/// </summary>
	public void SetWheel(){
		float width = wheel.GetComponent<RectTransform>().rect.width;
		float height = wheel.GetComponent<RectTransform>().rect.height;
		width *= wheel.transform.lossyScale.x;
		height *= wheel.transform.lossyScale.y;
		wheelPosition = new Rect((10*wheel.transform.lossyScale.x), Screen.height - (10*wheel.transform.lossyScale.y) - height, width, height);
		wheelCenter = new Vector2(wheelPosition.x + wheelPosition.width * 0.5f, Screen.height - wheelPosition.y - wheelPosition.height * 0.5f);
	}
}
