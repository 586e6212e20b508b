/*
 * A trigger volume at a fuel or repair stop. When a collider named "TrailerConnect" stays inside,
 * it waits two seconds and then opens the buy-gas or repair dialog with a price, hiding the
 * driving controls and the dashboard. The timeout flag allows one offer per visit and is cleared
 * when that collider leaves.
 */
using UnityEngine;
using System.Collections;

public class GasStation : MonoBehaviour {
	bool timeout = false;
	public bool isGasStation = true;
	void Start () {
	
	}
    void OnTriggerStay(Collider c)
    {
		// timeout holds the offer back until the truck's hitch leaves the station.
		if(c.name == "TrailerConnect" && !timeout){
			timeout = true;
			StartCoroutine("showMenu");
		}
    }
	void OnTriggerExit(Collider c)
	{
		if(c.name == "TrailerConnect")
			timeout = false;
	}
	/// <summary>
	/// The fuel price is the missing fraction times 1000: capacity 100 with 25 left costs 750. The
	/// repair price is the lost health times 1000: a health slider at 0.6 costs 400.
	/// </summary>
	public IEnumerator showMenu(){
		yield return new WaitForSeconds(2f);
        if (isGasStation)
        {

            GameObject.Find("UI").transform.FindChild("BuyGas").gameObject.SetActive(true);
            FuelTank ft = GameObject.FindWithTag("Truck").transform.FindChild("FuelTank").GetComponent<FuelTank>();
            int cost = (int)((ft.tankCapacity - ft.currentFuel) / ft.tankCapacity * 1000);
            GameObject.Find("UI/BuyGas/Window/Content/Text").GetComponent<UnityEngine.UI.Text>().text = "Dou you want to fill gas tank?\n It will cost $" + cost;
        }
        else
        {
            GameObject.Find("UI").transform.FindChild("RepairTruck").gameObject.SetActive(true);
            UnityEngine.UI.Slider health = GameObject.Find("UI/Header/GasAndDamage/Health").GetComponent<UnityEngine.UI.Slider>();
            int cost = (int)((1-health.value) * 1000);
            GameObject.Find("UI/RepairTruck/Window/Content/Text").GetComponent<UnityEngine.UI.Text>().text = "Dou you want to repair truck?\n It will cost $" + cost;
        }

        GameObject.Find("UI/Controls").gameObject.SetActive(false);
        GameObject.FindWithTag("Truck").transform.FindChild("DashBoard").gameObject.SetActive(false);

	}
}
