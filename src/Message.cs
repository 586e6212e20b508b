using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Message : MonoBehaviour {

	public Text text;

	/// <summary>
	/// Shows the text on the UI for the given seconds; a newer message replaces the one shown.
	/// </summary>
	public void ShowMessage(string message, float seconds){
		StopAllCoroutines ();
		text.text = message;
		text.gameObject.SetActive (true);
		StartCoroutine (hide (seconds));
	}

	IEnumerator hide(float seconds){
		yield return new WaitForSeconds (seconds);
		text.gameObject.SetActive (false);
	}
}
