/*
 * Handles the trailer hitch zone. Entering a trigger tagged TrailerConnectCollider stores its
 * parent as the trailer and enables the ConnectTrailer header button with a green sprite. If no
 * job is saved, it also shows a job offer. Leaving the zone greys the button and hides the offer.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrailerConnect : MonoBehaviour
{
	[HideInInspector]
	public GameObject trailer;

	void Start ()
	{
	}

	void OnTriggerEnter(Collider c)
	{
		if(c.tag == "TrailerConnectCollider")
		{
			// Exit does not clear this, so it keeps the last trailer entered.
			trailer = c.transform.parent.gameObject;
			GameObject.Find("UI/Header/ConnectTrailer").GetComponent<Button>().interactable = true;
			GameObject.Find("UI/Header/ConnectTrailer").GetComponent<Image>().overrideSprite = GameObject.Find("Buttons").GetComponent<Buttons>().trailerGreen;
			// The offer appears only when CurrentJob is empty or unset.
			if(PlayerPrefs.GetString("CurrentJob", "") == "")
			{
				GameObject job = GameObject.Find("UI/Header").transform.FindChild("JobAccept").gameObject;
				job.transform.FindChild("Destination").GetComponent<Text>().text = "Destination : " + trailer.GetComponent<Job>().To;
				// N0 adds group separators and drops decimals, so 12500 shows as "12,500" under
				// en-US.
				job.transform.FindChild("JobValue").GetComponent<Text>().text = "Job Value : $" + trailer.GetComponent<Job>().JobValue.ToString("N0");
				job.SetActive(true);
			}
		}
	}

	void OnTriggerExit(Collider c)
	{
		if(c.tag == "TrailerConnectCollider")
		{
			GameObject.Find("UI/Header/ConnectTrailer").GetComponent<Button>().interactable = false;
			GameObject.Find("UI/Header/ConnectTrailer").GetComponent<Image>().overrideSprite = GameObject.Find("Buttons").GetComponent<Buttons>().trailerGrey;
			GameObject job = GameObject.Find("UI/Header").transform.FindChild("JobAccept").gameObject;
			job.SetActive(false);
		}
	}
}
