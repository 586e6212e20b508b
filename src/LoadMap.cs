/*
 * When a collider named ParkCollider enters this trigger, saves the truck's position and rotation
 * in the same six-field format InitGame uses and records From as PreviousMap. It then loads map
 * To, showing a loading panel and hiding the dashboard while the load call runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;



public class LoadMap : MonoBehaviour {



public string From;

public string To;



void OnTriggerEnter(Collider hit)
{


	if(hit.name=="ParkCollider"){
	
		GameObject.Find ("UI").transform.FindChild ("LoadingMap").gameObject.SetActive (true);
		GameObject truck=GameObject.FindWithTag("Truck");
	
		truck.transform.FindChild("DashBoard").gameObject.SetActive(false);

		PlayerPrefs.SetString ("LastPosition", truck.transform.position.x + ":" + truck.transform.position.y + ":" + truck.transform.position.z 
		                       + ":" + truck.transform.rotation.eulerAngles.x+ ":" + truck.transform.rotation.eulerAngles.y + ":" + truck.transform.rotation.eulerAngles.z);
		PlayerPrefs.SetString ("PreviousMap", From);		
		Utils.LoadMap (To, From, false);			

		GameObject.Find ("UI").transform.FindChild ("LoadingMap").gameObject.SetActive (false);
		truck.transform.FindChild("DashBoard").gameObject.SetActive(true);
	
	}
	}
}
