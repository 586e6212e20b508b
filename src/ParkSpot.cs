using UnityEngine;
using UnityEngine.UI;

public class ParkSpot : MonoBehaviour {

	/// <summary>
	/// The current job's trailer entering the spot completes the job: it is paid, cleared and
	/// removed with the spot, and the Completed screen replaces the controls and dashboard.
	/// </summary>
	void OnTriggerEnter(Collider c){
		Job job = c.GetComponent<Job> ();
		if (job == null || job.IsCurrent == false)
			return;

		PlayerPrefs.SetFloat ("Money", PlayerPrefs.GetFloat ("Money", 10000) + job.JobValue);
		Utils.EndJob (c.gameObject);

		GameObject.Find ("UI").transform.FindChild ("Controls").gameObject.SetActive (false);
		GameObject.FindWithTag ("Truck").transform.FindChild ("DashBoard").gameObject.SetActive (false);
		Transform completed = GameObject.Find ("UI").transform.FindChild ("Park/Completed");
		completed.gameObject.SetActive (true);
		completed.FindChild ("Text").GetComponent<Text> ().text = "Job completed\nYou earned $" + job.JobValue.ToString ("N0");
	}
}
