/*
 * On click, a button whose Button field is "Buy" loads the BuyCoins scene.
 */
using UnityEngine;

public class NotEnoughCoins : MonoBehaviour {

	public string Button;
	public GameObject BuyCoinsMenu;

	void OnClick()
	{
		if(Button == "Cancel")
		{

		}
		else if(Button == "Buy")
		{
			Application.LoadLevel("BuyCoins");
		}
	}
}
