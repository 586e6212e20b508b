/*
 * Runs a repeating day clock in currentCycleTime, which wraps at dayCycleLength, and from it
 * drives light, ambient colour, skybox blend, fog, truck paint reflection, UI button transparency
 * and an hour/minute readout. Initialize splits the cycle into dawn (1/8), day (3/8), dusk (1/8)
 * and night (the last 3/8). Each frame, Update moves the phase at most one step at the boundary it
 * has passed and then recomputes every effect from the clock. The component's own transform orbits
 * the truck to act as the sun. Awake restores a saved time, and the truck material's starting
 * reflection values are saved so that dusk and dawn can fade them.
 */
using UnityEngine;
using UnityEngine.UI;

public class DayNight : MonoBehaviour {	
	
	/// <summary>
	/// Seconds for one full cycle; every phase boundary is a fraction of it.
	/// </summary>
	public float dayCycleLength = 1440f;
	
	public Light light;
	public Material day;
	public Material night;
	
	public Color fullLight = new Color (253/255f,248/255f,223/255f);
	public Color fullDusk = new Color (253/255f,248/255f,223/255f);
	public Color fullDark = new Color (32/255f,28/255f,46/255f);
	
	public Color dawnDuskFog = new Color (133/255f,124/255f,102/255f);
	public Color dayFog = new Color (180/255f,208/255f,209/255f);
	public Color nightFog = new Color (12/255f,15/255f,91/255f);
	
	public float currentCycleTime;
	/// <summary>
	/// Divides the cycle into hours for UpdateWorldTime; Initialize divides by it, so it must not
	/// be 0.
	/// </summary>
	public float hoursPerDay;
	
	public Transform rotation;	
	
	public enum DayPhase {Night, Dawn, Day, Dusk} ;
	/// <summary>
	/// Starts at Night, the enum default, so a restored mid-day time steps through Dawn and Day
	/// over the first frames.
	/// </summary>
	public DayPhase currentPhase;
	
	/// <summary>
	/// Hours added to the displayed clock so that cycle time 0 does not read as midnight.
	/// </summary>
	public float dawnTimeOffset;
	
	public int worldTimeHour;
	public int minutes;
	
	float timePerHour;
	
	float dawnTime;
	float dayTime;
	float duskTime;
	float nightTime;
	
	float quarterDay;
	float halfquarterDay;
	
	float lightIntensity;
	float SkyboxBlendFactor;
	
	/// <summary>
	/// These two flags make sure light.shadows is only written when the sun crosses the horizon,
	/// not every frame.
	/// </summary>
	bool isLightShadowOn = false;
	bool isLightShadowOff = false;
	[HideInInspector]
	public bool isShadowsActive;

	private Transform truckTransform;
	private Material truckMaterial;
	float reflectionPower;
	float fresnelPower;
	float fresnelFallOff;
	/// <summary>
	/// Fog time recorded during the first half of dawn; the second half measures from it.
	/// </summary>
	float lastRelativeSky;
	float lastRelative;
	
	void Awake()
	{
		// -1 marks that no "Time" has been saved.
		if(PlayerPrefs.GetFloat("Time",-1) != -1){
			currentCycleTime = PlayerPrefs.GetFloat("Time",-1);
		}
	}
	
	
	void Initialize () {
		truckTransform = GameObject.FindWithTag("Truck").transform;
		truckMaterial = GameObject.FindWithTag("Truck").transform.FindChild("Chassis").GetComponent<MeshRenderer>().material;
		reflectionPower = truckMaterial.GetFloat("_Reflection");
		fresnelPower = truckMaterial.GetFloat("_FrezPow");
		fresnelFallOff = truckMaterial.GetFloat("_FrezFalloff");
		
		// The preference is stored as a string, and bool.Parse needs "true" or "false".
		isShadowsActive = bool.Parse(PlayerPrefs.GetString("Shadows","false"));
		
		// Disable Shadows
		if(!isShadowsActive){
			light.shadows = LightShadows.None;
		}
		
		// Day Cycle Times
		quarterDay = dayCycleLength * 0.25f;
		// With 1440: halfquarterDay 180 and quarterDay 360 give dawn 0, day 180, dusk 720 and
		// night 900, so night lasts from 900 to 1440.
		halfquarterDay = dayCycleLength * 0.125f;
		
		dawnTime = 0.0f;
		dayTime = dawnTime + halfquarterDay;
		duskTime = dayTime + quarterDay + halfquarterDay;
		nightTime = duskTime + halfquarterDay;

		
		timePerHour = dayCycleLength / hoursPerDay;
		
		if(light != null){
			lightIntensity = light.intensity;
		}
	}
	
	/// <summary>
	/// Default values that Unity applies when the component is added or reset in the editor.
	/// </summary>
	void Reset () {
		dayCycleLength = 120f;
		hoursPerDay = 24f;
		dawnTimeOffset = 3;
		
		fullDark = new Color (32/255f,28/255f,46/255f);
		fullLight = new Color (253/255f,248/255f,223/255f);
		
		dawnDuskFog = new Color (133/255f,124/255f,102/255f);
		dayFog = new Color (180/255f,208/255f,209/255f);
		nightFog = new Color (12/255f,15/255f,91/255f);
	}
	
	void Start () {
		Initialize();
	}
	
	void Update () {
		
		// Only the next phase in order can be entered. Example: a restored time of 800 with phase
		// Night becomes Dawn, then Day, then Dusk over three frames.
		if(currentCycleTime > nightTime && currentPhase == DayPhase.Dusk){
			SetNight();
		}else if(currentCycleTime > duskTime && currentPhase == DayPhase.Day){
			SetDusk();
		}else if(currentCycleTime > dayTime && currentPhase == DayPhase.Dawn){
			SetDay();
		}else if(currentCycleTime > dawnTime && currentCycleTime < nightTime && currentPhase == DayPhase.Night){
			SetDawn();
		}
		
		UpdateWorldTime();
		UpdateDaylight();
		UpdateSkyboxBlendFactor();
		UpdateFog();
		
		// Wraps with the modulo, so the clock stays between 0 and dayCycleLength.
		currentCycleTime += Time.deltaTime;
		currentCycleTime = currentCycleTime % dayCycleLength;
	}
	#region Set Phases
	/// <summary>
	/// Switches on the sun, sets the day skybox at blend 0 and fades the control buttons to 0.4
	/// alpha, skipping container objects; their children are faded only when that mode is enabled.
	/// </summary>
	public void SetDawn(){
		
		if(light != null)
			light.enabled = true;
		currentPhase = DayPhase.Dawn;
		
		light.color = dawnDuskFog;
		
		foreach(Transform button in GameObject.Find("UI/Controls").transform){
			
			if(button.name != "TouchArea" && button.name != "GearManuel" && button.name != "SteeringButton" && button.name != "Navigation" )
				button.gameObject.GetComponent<Image>().color = new Color(1,1,1,0.4f);
		}
		if(PlayerPrefs.GetInt("ManualGear",0) == 1){
		foreach(Transform button in GameObject.Find("UI/Controls/GearManuel").transform){
				button.gameObject.GetComponent<Image>().color = new Color(1,1,1,0.4f);
		}
		
		}
		if(PlayerPrefs.GetInt("Steering",0) == 2){
		foreach(Transform button in GameObject.Find("UI/Controls/SteeringButton").transform){
				button.gameObject.GetComponent<Image>().color = new Color(1,1,1,0.4f);
		}
		
		}
		RenderSettings.skybox = day;
		RenderSettings.skybox.SetFloat("_Blend",0);
	}
	
	public void SetDay(){
		RenderSettings.ambientSkyColor = fullLight;
		
		if(light != null)
			light.intensity = lightIntensity;
		
		
		currentPhase = DayPhase.Day;
	}
	
	/// <summary>
	/// Switches to the night skybox at full blend; the per-frame blend then takes over.
	/// </summary>
	public void SetDusk(){
		currentPhase = DayPhase.Dusk;
		RenderSettings.skybox = night;
		RenderSettings.skybox.SetFloat("_Blend",1);
	}
	
	/// <summary>
	/// Turns the sun off, sets a dark sky and dims the buttons further, to 0.1 alpha.
	/// </summary>
	public void SetNight(){
		
		RenderSettings.ambientSkyColor = fullDark;
		
		if(light != null)
			light.enabled = false;
		
		currentPhase = DayPhase.Night;

		foreach(Transform button in GameObject.Find("UI/Controls").transform){
			
			if(button.name != "TouchArea" && button.name != "GearManuel" && button.name != "SteeringButton" && button.name != "Navigation")
				button.gameObject.GetComponent<Image>().color = new Color(1,1,1,0.1f);
		}
		
		if(PlayerPrefs.GetInt("ManualGear",0) == 1){
		foreach(Transform button in GameObject.Find("UI/Controls/GearManuel").transform){
				button.gameObject.GetComponent<Image>().color = new Color(1,1,1,0.1f);
		}
		
		}
		if(PlayerPrefs.GetInt("Steering",0) == 2){
		foreach(Transform button in GameObject.Find("UI/Controls/SteeringButton").transform){
				button.gameObject.GetComponent<Image>().color = new Color(1,1,1,0.1f);
		}
		
		}
	}
	#endregion

	private void UpdateDaylight () {
		if(currentPhase == DayPhase.Dawn){
			float startPoint = currentCycleTime - dawnTime;
			// The dawn progress fraction runs from 0 to 1 across the phase, and the sun intensity
			// rises from 0 to the value saved in Initialize.
			RenderSettings.ambientSkyColor = Color.Lerp(fullDark, fullLight, startPoint/(halfquarterDay));
			RenderSettings.ambientLight = Color.Lerp(fullDark, fullLight, startPoint/(halfquarterDay));
			if(light != null)
				light.intensity = lightIntensity * (startPoint/(halfquarterDay));
		}else if(currentPhase == DayPhase.Day){
			float startPoint = currentCycleTime - dayTime;
			// The default colours fullLight and fullDusk are equal, so with the defaults the day
			// stays constant.
			RenderSettings.ambientSkyColor = Color.Lerp(fullLight, fullDusk, startPoint/(quarterDay+halfquarterDay));
			RenderSettings.ambientLight = Color.Lerp(fullLight, fullDusk, startPoint/(quarterDay+halfquarterDay));
		}else if(currentPhase == DayPhase.Dusk){
			float startPoint = currentCycleTime - duskTime;
			RenderSettings.ambientSkyColor = Color.Lerp(fullDusk, fullDark, startPoint/(halfquarterDay));
			RenderSettings.ambientLight = Color.Lerp(fullDusk, fullDark, startPoint/(halfquarterDay));
			if(light != null)
				light.intensity = lightIntensity * ((halfquarterDay-startPoint)/halfquarterDay);
		}

		transform.position = truckTransform.position;
		// Sun pitch in degrees. Example: with 1440, time 720 gives 164; the sun sits 200 units
		// from the truck and looks at it.
		float value = (currentCycleTime / dayCycleLength * 360) -16;
		transform.position -= Quaternion.Euler(value,0,0) * Vector3.forward * 200f;
		transform.LookAt(truckTransform);
		
		if(isShadowsActive){
			// Above 180 degrees the sun is below the horizon. With 1440 this happens after about
			// time 784, and shadows switch off once.
			if(value > 180){
				if(light != null && !isLightShadowOff){
					isLightShadowOff = true;
					isLightShadowOn = false;
					light.shadows = LightShadows.None;
				}
			}else{
				if(light != null && !isLightShadowOn){
					isLightShadowOn = true;
					isLightShadowOff = false;
					light.shadows = LightShadows.Hard;
				}
			}
		}
	}
	
	/// <summary>
	/// Computes a raw factor for the phase and then inverts it. With 1440, the day holds at 1 until
	/// 630 and then falls to 0 by 720, and the night holds at 0 until 1380 and then rises to 1 by
	/// 1440.
	/// </summary>
	private void UpdateSkyboxBlendFactor () {
		if(currentPhase == DayPhase.Dawn){
			float startPoint = currentCycleTime - dawnTime;
			SkyboxBlendFactor = 1- (startPoint)/(halfquarterDay);
		}else if(currentPhase == DayPhase.Day){
			if(currentCycleTime - (quarterDay+(halfquarterDay/2f)) > dayTime){
				float startPoint = currentCycleTime - dayTime - (quarterDay+(halfquarterDay/2f));
				SkyboxBlendFactor = (startPoint)/(halfquarterDay-(halfquarterDay/2f));
			}else{
				SkyboxBlendFactor = 0;
			}
			
		}else if(currentPhase == DayPhase.Dusk){
			float startPoint = currentCycleTime - duskTime;
			SkyboxBlendFactor = startPoint/(halfquarterDay);
		}else if(currentPhase == DayPhase.Night){
			if(currentCycleTime - (quarterDay+(halfquarterDay/1.5)) > nightTime){
				float startPoint = currentCycleTime - nightTime - (quarterDay+(halfquarterDay/1.5f));
				SkyboxBlendFactor = 1-(startPoint)/(halfquarterDay-(halfquarterDay/1.5f));
			}else{
				SkyboxBlendFactor = 1;
			}
			
		}
// Turns the raw factor around before writing it to the skybox.
SkyboxBlendFactor = 1-SkyboxBlendFactor;
		RenderSettings.skybox.SetFloat("_Blend",SkyboxBlendFactor);
	}
	
	private void UpdateFog () {
		if(currentPhase == DayPhase.Dawn){
			// Since dawnTime is 0, startPoint here equals the cycle time.
			float startPoint = currentCycleTime - (dawnTime /2);
			
			if(startPoint < halfquarterDay/2){
				// Updated each frame of the first half, so it ends just under halfquarterDay/2,
				// for example about 90 with 1440.
				lastRelative = currentCycleTime - (dawnTime /2);
				RenderSettings.fogColor = Color.Lerp(nightFog, dawnDuskFog, startPoint/(halfquarterDay/2));
			}else{
				
				// Example: at time 135, relativeSky is about 45, so both lerps are halfway to day
				// fog and full light.
				float relativeSky = startPoint - lastRelative;
				
				RenderSettings.fogColor = Color.Lerp(dawnDuskFog, dayFog, relativeSky/(halfquarterDay/2));
				light.color = Color.Lerp(dawnDuskFog, fullLight, relativeSky/(halfquarterDay/2));
				
			}
			
			float rs = currentCycleTime - dawnTime;
			// Paint reflection and fresnel fade in from night values over dawn and back out over
			// dusk, using values saved in Initialize.
			truckMaterial.SetFloat("_Reflection",Mathf.Lerp(0.07f,reflectionPower,rs/(halfquarterDay)));
			truckMaterial.SetFloat("_FrezPow",Mathf.Lerp(0,fresnelPower,rs/(halfquarterDay)));
			truckMaterial.SetFloat("_FrezFalloff",Mathf.Lerp(0,fresnelFallOff,rs/(halfquarterDay)));
		}else if(currentPhase == DayPhase.Day){
			float startPoint = currentCycleTime - dayTime;
			RenderSettings.fogColor = Color.Lerp(dayFog, dawnDuskFog, startPoint/(quarterDay+halfquarterDay));
			
		}else if(currentPhase == DayPhase.Dusk){
			float startPoint = currentCycleTime - duskTime;
			RenderSettings.fogColor = Color.Lerp(dawnDuskFog, nightFog, startPoint/(halfquarterDay));
			
			truckMaterial.SetFloat("_Reflection",Mathf.Lerp(reflectionPower,0.07f,startPoint/(halfquarterDay)));
			truckMaterial.SetFloat("_FrezPow",Mathf.Lerp(fresnelPower,0f,startPoint/(halfquarterDay)));
			truckMaterial.SetFloat("_FrezFalloff",Mathf.Lerp(fresnelFallOff,0f,startPoint/(halfquarterDay)));
		}
	}
	
	private void UpdateWorldTime () {
		// Example: with length 1440, 24 hours and offset 3, time 700 gives ceil(11.67) 12, then
		// 12+3, %24 and +1, which is hour 16.
		worldTimeHour = (int)((Mathf.Ceil(currentCycleTime / dayCycleLength * hoursPerDay) + dawnTimeOffset) % hoursPerDay) + 1;
		 // With 60 seconds per hour, time 700.5 gives 40.5 % 60, rounded up to 41 minutes.
		 minutes = (int)(Mathf.Ceil(currentCycleTime*(60f/timePerHour)%60));
	}
}
