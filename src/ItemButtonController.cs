/*
 * Binds a button to one store item. Purchase sends the stored id to the shared purchase
 * controller, and UpdateDisplay fills in the name and price from Unibill, hiding the object when
 * the id is unknown.
 */
using UnityEngine;
using UnityEngine.UI;
using Unibill;

public class ItemButtonController : MonoBehaviour {

	public Text textItemName;
	public Text textItemPrice;
	public string itemID;

	private Button button;

	void Awake(){
		// The button is fetched here, so UpdateDisplay needs a Button on the same object.
		button = GetComponent<Button>();
	}

	public void Purchase(){
		IAPController.Instance.PurchaseItem(itemID);
	}

	public void UpdateDisplay(){
		PurchasableItem item = Unibiller.GetPurchasableItemById(itemID);
		if(item == null){
			gameObject.SetActive(false);
		}else{
			
			if(textItemName != null){
				textItemName.text = item.localizedTitle;
			}
			
			if(textItemPrice != null){
				textItemPrice.text = item.localizedPriceString;
			}

			// Each refresh starts enabled, and only the check below disables it.
			button.interactable = true;

			// If item is non consumable and
			// user has already bought it, disable the button.
			if(item.PurchaseType == PurchaseType.NonConsumable &&
			   Unibiller.GetPurchaseCount(item) > 0){
				
				button.interactable = false;
			}
		}
	}
}
