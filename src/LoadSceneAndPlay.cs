/*
 * Sets the time scale back to 1 and loads the named scene when clicked.
 */
using UnityEngine;

public class LoadSceneAndPlay : MonoBehaviour {



public string Scene;

void OnClick(){

	Time.timeScale = 1;	
	Application.LoadLevel(Scene);

}
}
