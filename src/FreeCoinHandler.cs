/*
 * Runs the coin shop popups (shop, get-coin, get-free-coin and not-enough-coin dialogs) and keeps
 * one static state naming the dialog that is open. Most open methods act only from NOTHING.
 * Transfer methods drop one dialog out and drop the next in a quarter of the drop-out duration
 * later, then set the state. The coin total lives in a static Cart that is reloaded from
 * PlayerPrefs before each display and saved when the shop closes. That total is copied into the
 * VGLib CoinText labels and, in LevelScene, into the CoinBar text, while Escape backs out
 * according to the state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FreeCoinHandler : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance and replaced whole on each load, so hold no reference to an old
    /// Cart across a reload.
    /// </summary>
    public static Cart cart = new Cart();

    public enum FreeCoinState
    {
        NOTHING, GETCOIN, GETFREECOIN, SHOP, NOTENOUGHCOIN
    };
    /// <summary>
    /// Static, so it outlives a scene; Awake sets it back to NOTHING so a new scene starts with no
    /// dialog counted as open.
    /// </summary>
    public static FreeCoinState state = FreeCoinState.NOTHING;

    public ShopController shopController;
    public CartHandler cartHandler;

    public GameObject shopDlg;
    public GameObject getFreeCoinDlg;
    public GameObject getCoinDlg;
    public GameObject notEnoughCoinDlg;

    public static Text textCoin;

    void Awake()
    {
        // The transfer coroutines wait with WaitForSeconds, which uses scaled time; at a time
        // scale of 0 the second dialog would never drop in.
        Time.timeScale = 1f;
        LoadDataFromPlayerPref();
        state = FreeCoinState.NOTHING;
        // The Find chain expects Canvas/CoinBar/Text in LevelScene; in other scenes the coin bar
        // is left alone.
        if (Application.loadedLevelName.Equals("LevelScene"))
        {
            GameObject.Find("Canvas").transform.Find("CoinBar").transform.Find("Text").transform.GetComponent<Text>().text = cart.coin.ToString();
        }
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The string must match the method name BackPress exactly, or Invoke silently calls
            // nothing; the action runs 0.1 s after the key press.
            Invoke("BackPress", 0.1f);
        }
    }
    void BackPress()
    {
        // NOTHING and NOTENOUGHCOIN ignore Escape; both coin dialogs go back to the shop rather
        // than closing.
        switch (state)
        {
            case FreeCoinState.SHOP:
                HandleCloseShopBtn();
                break;
            case FreeCoinState.GETCOIN:
                StartCoroutine(TransferDialog(getCoinDlg, shopDlg, FreeCoinState.SHOP));
                break;
            case FreeCoinState.GETFREECOIN:
                StartCoroutine(TransferDialog(getFreeCoinDlg, shopDlg, FreeCoinState.SHOP));
                break;
            default:
                break;
        }
    }
    public static void LoadDataFromPlayerPref()
    {
        cart = DataUtil.LoadCartFromPlayerPref(CartHandler.KEY_CART);
    }
    /// <summary>
    /// Sets the static cart, persists it under the same key the loader reads, and refreshes the
    /// coin bar in LevelScene.
    /// </summary>
    public static void SaveDataToPlayerPref(Cart val)
    {
        cart = val;
        DataUtil.SaveCartToPlayerPref(CartHandler.KEY_CART, val);
        if (Application.loadedLevelName.Equals("LevelScene"))
        {
            GameObject.Find("Canvas").transform.Find("CoinBar").transform.Find("Text").transform.GetComponent<Text>().text = cart.coin.ToString();
        }
    }
    public void PopupShop()
    {
        // The state guard blocks a second popup while any dialog is open.
        if (state == FreeCoinState.NOTHING)
        {
            StartCoroutine(PopupController.popup.DropInDialog(shopDlg, PopupController.dropInDuration));
            // Loads before InitCart so the shop shows the stored coin count.
            LoadDataFromPlayerPref();
            shopController.InitCart(cart);
            shopController.DisplayPrice();
            state = FreeCoinState.SHOP;
        }
    }
    public void HandleCloseShopBtn()
    {
        StartCoroutine(PopupController.popup.DropOutDialog(shopDlg, PopupController.dropOutDuration, false));
        // Saves the static cart as it stands when the shop closes.
        SaveDataToPlayerPref(cart);
        // The cart item refresh runs only while GameController.action is set.
        if (GameController.action != null)
        {
            cartHandler.UpdateItemInCart(true);
        }
        state = FreeCoinState.NOTHING;
    }
    IEnumerator CheckToPopupSelectMapDialog()
    {
        yield return null;
    }
    public void GetCoin()
    {
        if (state == FreeCoinState.NOTHING)
        {
            StartCoroutine(PopupController.popup.DropInDialog(getCoinDlg, PopupController.dropInDuration));
            // A failure in the label write is only logged; the state still becomes GETCOIN so
            // Escape keeps working.
            try
            {
                LoadDataFromPlayerPref();
                VGLib.vgLib.VideoAds.CoinText[2].text = cart.coin.ToString();
            }
            catch (System.Exception e) { Debug.Log(e.Message); }
            state = FreeCoinState.GETCOIN;
        }
    }
    public void HandleCloseGetCoinBtn()
    {
        StartCoroutine(TransferDialog(getCoinDlg, shopDlg, FreeCoinState.SHOP));
    }
    public void PopupGetFreeCoin()
    {
        if (state == FreeCoinState.NOTHING)
        {
            StartCoroutine(PopupController.popup.DropInDialog(getFreeCoinDlg, PopupController.dropInDuration));
            LoadDataFromPlayerPref();
            // The free-coin paths write CoinText[0] and [1], while the get-coin paths write [2].
            VGLib.vgLib.VideoAds.CoinText[0].text = cart.coin.ToString();
            VGLib.vgLib.VideoAds.CoinText[1].text = cart.coin.ToString();
            state = FreeCoinState.GETFREECOIN;
        }
    }
    public void HandleCloseGetFreeCoinBtn()
    {
        StartCoroutine(TransferDialog(getFreeCoinDlg, shopDlg, FreeCoinState.SHOP));
        if (GameController.action != null)
        {
            cartHandler.UpdateItemInCart(true);
        }
    }
    /// <summary>
    /// Unlike the other open methods, this one has no NOTHING check and overwrites any current
    /// state.
    /// </summary>
    public void PopupNotEnoughCoin()
    {
        StartCoroutine(PopupController.popup.DropInDialog(notEnoughCoinDlg, PopupController.dropInDuration));
        state = FreeCoinState.NOTENOUGHCOIN;
    }
    public void HandleCloseNotEnoughCoinBtn()
    {
        StartCoroutine(PopupController.popup.DropOutDialog(notEnoughCoinDlg, PopupController.dropOutDuration, false));
        if (GameController.action != null)
        {
            cartHandler.UpdateItemInCart(true);
        }
        state = FreeCoinState.NOTHING;
    }
    public void HandleGetFreeBtn()
    {
        LoadDataFromPlayerPref();
        VGLib.vgLib.VideoAds.CoinText[0].text = cart.coin.ToString();
        VGLib.vgLib.VideoAds.CoinText[1].text = cart.coin.ToString();
        StartCoroutine(TransferDialog(shopDlg, getFreeCoinDlg, FreeCoinState.GETFREECOIN));
    }
    public void HandleGetCoinBtnInShop()
    {
        try
        {
            // The get-coin dialog is made active before its label is written and before the
            // transfer drops it in.
            getCoinDlg.SetActive(true);
            LoadDataFromPlayerPref();
            VGLib.vgLib.VideoAds.CoinText[2].text = cart.coin.ToString();
        }
        catch (System.Exception e) { Debug.Log(e.Message); }
        StartCoroutine(TransferDialog(shopDlg, getCoinDlg, FreeCoinState.GETCOIN));
    }
    /// <summary>
    /// Returns an IEnumerator, so a caller must pass it to StartCoroutine; calling it directly does
    /// nothing.
    /// </summary>
    public IEnumerator HandleGetFree()
    {
        StartCoroutine(PopupController.popup.DropOutDialog(shopDlg, PopupController.dropOutDuration, true));
        // With a drop-out duration of 0.8 s, the free-coin dialog starts dropping in 0.2 s after
        // the shop starts leaving.
        yield return new WaitForSeconds(PopupController.dropOutDuration / 4f);
        StartCoroutine(PopupController.popup.DropInDialog(getFreeCoinDlg, PopupController.dropInDuration));
        LoadDataFromPlayerPref();
        VGLib.vgLib.VideoAds.CoinText[0].text = cart.coin.ToString();
        VGLib.vgLib.VideoAds.CoinText[1].text = cart.coin.ToString();
        state = FreeCoinState.GETFREECOIN;
        yield return null;
    }
    public IEnumerator HandleGetFreeToShop()
    {
        StartCoroutine(PopupController.popup.DropOutDialog(getFreeCoinDlg, PopupController.dropOutDuration, true));
        yield return new WaitForSeconds(PopupController.dropOutDuration / 4f);
        StartCoroutine(PopupController.popup.DropInDialog(shopDlg, PopupController.dropInDuration));

        LoadDataFromPlayerPref();
        VGLib.vgLib.VideoAds.CoinText[0].text = cart.coin.ToString();
        VGLib.vgLib.VideoAds.CoinText[1].text = cart.coin.ToString();
        state = FreeCoinState.SHOP;
        yield return null;
    }
    public void HandleGetFreeInNotEnoughBtn()
    {
        LoadDataFromPlayerPref();
        VGLib.vgLib.VideoAds.CoinText[0].text = cart.coin.ToString();
        VGLib.vgLib.VideoAds.CoinText[1].text = cart.coin.ToString();
        StartCoroutine(TransferDialog(notEnoughCoinDlg, getFreeCoinDlg, FreeCoinState.GETFREECOIN));
    }
    /// <summary>
    /// Writes all three labels, so a missing CoinText[2] is caught and logged after [0] and [1] are
    /// already set.
    /// </summary>
    public void HandleGetCoinInNotEnough()
    {
        try
        {
            LoadDataFromPlayerPref();
            VGLib.vgLib.VideoAds.CoinText[0].text = cart.coin.ToString();
            VGLib.vgLib.VideoAds.CoinText[1].text = cart.coin.ToString();
            VGLib.vgLib.VideoAds.CoinText[2].text = cart.coin.ToString();
        }
        catch (System.Exception e) { Debug.Log(e.Message); }
            // Runs even when the label writes failed, so the dialog change is never blocked by
            // them.
            StartCoroutine(TransferDialog(notEnoughCoinDlg, getCoinDlg, FreeCoinState.GETCOIN));
    }
    public IEnumerator HandleGetFreeInNotEnough()
    {
        StartCoroutine(PopupController.popup.DropOutDialog(notEnoughCoinDlg, PopupController.dropOutDuration, true));
        yield return new WaitForSeconds(PopupController.dropOutDuration / 4f);
        StartCoroutine(PopupController.popup.DropInDialog(getFreeCoinDlg, PopupController.dropInDuration));
        LoadDataFromPlayerPref();
        VGLib.vgLib.VideoAds.CoinText[0].text = cart.coin.ToString();
        VGLib.vgLib.VideoAds.CoinText[1].text = cart.coin.ToString();
        state = FreeCoinState.GETFREECOIN;
        yield return null;
    }
    /// <summary>
    /// Starts its own transfer and yields once; the transfer goes on after this coroutine ends.
    /// </summary>
    public IEnumerator HandleNotEnoughCoin()
    {
        StartCoroutine(TransferDialog(shopDlg, notEnoughCoinDlg, FreeCoinState.NOTENOUGHCOIN));
        yield return null;
    }

    /// <summary>
    /// Shared by the shop, the not-enough dialog and Escape, so the transfer timing lives here. The
    /// state changes only after the wait. For example, with a drop-out duration of 0.4 s, an Escape
    /// within the first 0.1 s still sees the old state and can start a second transfer.
    /// </summary>
    IEnumerator TransferDialog(GameObject source, GameObject dest, FreeCoinState destState)
    {
        StartCoroutine(PopupController.popup.DropOutDialog(source, PopupController.dropOutDuration, true));
        yield return new WaitForSeconds(PopupController.dropOutDuration / 4f);
        StartCoroutine(PopupController.popup.DropInDialog(dest, PopupController.dropInDuration));
        state = destState;
        yield return null;
    }
    /// <summary>
    /// Does not reload from PlayerPrefs; it shows whatever count the static cart holds now.
    /// </summary>
    public void UpdateCoin()
    {
        try
        {
            VGLib.vgLib.VideoAds.CoinText[0].text = cart.coin.ToString();
            VGLib.vgLib.VideoAds.CoinText[1].text = cart.coin.ToString();
            VGLib.vgLib.VideoAds.CoinText[2].text = cart.coin.ToString();
        }
        catch (System.Exception e) { Debug.Log(e.Message); }
    }
	
}
