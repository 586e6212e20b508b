using UnityEngine;
using UnityEngine.UI;

public class TruckDamage : MonoBehaviour {

	public bool isTrailer = false;

	/// <summary>
	/// Each hit lowers the health bar by the impact speed / 100 and saves it; the truck's bar
	/// reaching 0 calls the damage rescue.
	/// </summary>
	void OnCollisionEnter(Collision collision){
		Slider health = GameObject.Find ("UI/Header/GasAndDamage/" + (isTrailer ? "TrailerHealth" : "Health")).GetComponent<Slider> ();
		float before = health.value;
		health.value = Mathf.Max (0, before - collision.relativeVelocity.magnitude / 100);
		PlayerPrefs.SetFloat (isTrailer ? "TrailerDamage" : "TruckDamage", health.value);
		if (!isTrailer && before > 0 && health.value == 0) {
			Utils.ResqueFor ("damage");
		}
	}
}
