/*
 * Shows and saves the item counts of the cart shared through FreeCoinHandler.cart. Start refreshes
 * the four count labels and saves. BonusCoin adds one coin and saves. HandleShopBtn drops in the
 * shop dialog and hands the same cart object to the shop controller.
 */
using UnityEngine;
using System;

public class CartHandler : MonoBehaviour {
	/// <summary>
	/// PlayerPrefs key under which DataUtil stores the cart as one comma-separated string.
	/// </summary>
	public static readonly string KEY_CART="KEY_CART_";

	public ShopController shopController;

	public GameObject coinPrefab;
	public GameObject shopBtn;
	public GameObject shopDlg;
	public TextMesh boomTxt;
	public TextMesh hSetTxt;
	public TextMesh vSetTxt;
	public TextMesh magicTxt;
	
	void Start () {
		UpdateItemInCart ();
	}
	
	public void BonusCoin(GameObject obj) {
		FreeCoinHandler.cart.coin++;
		SaveDataToPlayerPref (FreeCoinHandler.cart);
	}
	
	public void HandleShopBtn() {
		// The drop-in runs as a coroutine, so the shop is filled with the cart and shows prices
		// while the dialog is still animating.
		StartCoroutine (PopupController.popup.DropInDialog (shopDlg, PopupController.dropInDuration));
		shopController.InitCart (FreeCoinHandler.cart);
		shopController.DisplayPrice ();
	}

	public void UpdateItemInCart(bool saveData=true) {
		// Each label is checked for null, so a scene may leave any of the four unassigned.
		if(boomTxt!=null)
			boomTxt.text = FreeCoinHandler.cart.boom.ToString();
		if(hSetTxt!=null)
			hSetTxt.text = FreeCoinHandler.cart.h_set.ToString();
		if(vSetTxt!=null)
			vSetTxt.text = FreeCoinHandler.cart.v_set.ToString();
		if(magicTxt!=null)
			magicTxt.text = FreeCoinHandler.cart.magic.ToString();
		
		try{
			SaveDataToPlayerPref(FreeCoinHandler.cart);
		}catch(Exception e) {
			Debug.Log(e.Message);
		}
	}
	
	private void LoadDataFromPlayerPref() {
		FreeCoinHandler.cart = DataUtil.LoadCartFromPlayerPref (KEY_CART);
	}
	
	private void SaveDataToPlayerPref(Cart cart) {
		DataUtil.SaveCartToPlayerPref (KEY_CART, cart);
	}
}
