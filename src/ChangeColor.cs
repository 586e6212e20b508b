using UnityEngine;

public class ChangeColor : MonoBehaviour {

	public Color clr;

	/// <summary>
	/// Invoked by name through SendMessage-style calls. Saves clr as the current truck's "r:g:b"
	/// colour and repaints the truck.
	/// </summary>
	void OnClick()
	{
		string truck = PlayerPrefs.GetString("Truck", "Iveco");
		PlayerPrefs.SetString(truck + "Color", clr.r + ":" + clr.g + ":" + clr.b);
		Utils.ChangeTruckColor(truck);
	}
}
