using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop dialog: the cart's coins and the coin price of each power-up.
/// </summary>
public class ShopController : MonoBehaviour {
	public Text coinTxt;
	public Text boomPriceTxt;
	public Text hSetPriceTxt;
	public Text vSetPriceTxt;
	public Text magicPriceTxt;

	public void InitCart (Cart cart) {
		coinTxt.text = cart.coin.ToString ();
	}

	public void DisplayPrice () {
		boomPriceTxt.text = VGLib.vgLib.coinEachBoom.ToString ();
		hSetPriceTxt.text = VGLib.vgLib.coinEachHSet.ToString ();
		vSetPriceTxt.text = VGLib.vgLib.coinEachVSet.ToString ();
		magicPriceTxt.text = VGLib.vgLib.coinEachMagic.ToString ();
	}
}
