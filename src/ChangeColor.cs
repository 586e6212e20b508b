using UnityEngine;

public class ChangeColor : MonoBehaviour {

	public Color clr;

	/// <summary>
	/// Invoked by name through SendMessage-style calls.
	/// </summary>
	void OnClick()
	{
	
	}
}
