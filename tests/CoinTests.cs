/*
 * Covers saving and loading the cart, the shop and get-coin dialogs with their Escape handling,
 * the cart bar, and in-app coin packs. A cart is five comma-separated counts in the order coin,
 * boom, h_set, v_set, magic. Each test loads a saved cart, drives the handlers and checks
 * FreeCoinHandler.cart, the saved string under CartHandler.KEY_CART and the labels.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CoinTests
{
	[Fact]
	public void CartStorageRoundTripsAndFallsBackToANewCart ()
	{
		DataUtil.SaveCartToPlayerPref ("cart-test", new Cart { coin = 12, boom = 1, h_set = 0, v_set = 2, magic = 3 });
		Cart cart = DataUtil.LoadCartFromPlayerPref ("cart-test");
		Assert.Equal (new [] { 12, 1, 0, 2, 3 }, new [] { cart.coin, cart.boom, cart.h_set, cart.v_set, cart.magic });

		// A string with only four values and a key that was never saved both load as a fresh cart
		// with zero counts.
		PlayerPrefs.SetString ("cart-short", "5,6,7,8");
		Assert.Equal (0, DataUtil.LoadCartFromPlayerPref ("cart-short").coin);
		Assert.Equal (0, DataUtil.LoadCartFromPlayerPref ("cart-missing").magic);
	}

	[Fact]
	public void ShopOpensWithPricesAndClosesOnEscapeSavingTheCart ()
	{
		Game.Load ("7,1,2,3,4");
		FreeCoinHandler freeCoin = Game.Get<FreeCoinHandler> ("FreeCoin");
		freeCoin.PopupShop ();
		Game.Wait (0.5f);
		Assert.True (Game.Open ("ShopDialog"));
		Assert.Equal (FreeCoinHandler.FreeCoinState.SHOP, FreeCoinHandler.state);
		Assert.Equal ("7", Game.Get<Text> ("Coins").text);
		Assert.Equal (new [] { "20", "15", "15", "30" }, new [] { "BoomPrice", "HSetPrice", "VSetPrice", "MagicPrice" }.Select (name => Game.Get<Text> (name).text));

		// Reopening the shop while it is already open keeps the in-memory 9 coins instead of
		// reloading the saved 7.
		FreeCoinHandler.cart.coin = 9;
		freeCoin.PopupShop ();
		Assert.Equal (9, FreeCoinHandler.cart.coin);

		// Escape followed by 0.6 seconds closes both the shop and its backdrop, saves the cart and
		// shows 9 on the coin bar.
		Game.Key (KeyCode.Escape);
		Game.Wait (0.6f);
		Assert.False (Game.Open ("ShopDialog"));
		Assert.False (Game.Open ("Backdrop"));
		Assert.Equal ("9,1,2,3,4", PlayerPrefs.GetString (CartHandler.KEY_CART));
		Assert.Equal ("9", GameObject.Find ("Canvas").transform.Find ("CoinBar").Find ("Text").GetComponent<Text> ().text);
	}

	[Fact]
	public void BackPressReturnsToTheShopThenClosesIt ()
	{
		Game.Load ("3,0,0,0,0");
		FreeCoinHandler freeCoin = Game.Get<FreeCoinHandler> ("FreeCoin");
		freeCoin.GetCoin ();
		Game.Wait (0.5f);
		Assert.Equal ("3", Game.Label (2));
		// From the get-coin dialog, Escape returns to the shop and leaves the backdrop up.
		Game.Key (KeyCode.Escape);
		Game.Wait (0.6f);
		Assert.Equal (FreeCoinHandler.FreeCoinState.SHOP, FreeCoinHandler.state);
		Assert.True (Game.Open ("ShopDialog"));
		Assert.False (Game.Open ("GetCoinDialog"));
		Assert.True (Game.Open ("Backdrop"));

		freeCoin.HandleGetFreeBtn ();
		Game.Wait (0.5f);
		Assert.Equal (FreeCoinHandler.FreeCoinState.GETFREECOIN, FreeCoinHandler.state);
		Game.Key (KeyCode.Escape);
		Game.Wait (0.6f);
		Assert.Equal (FreeCoinHandler.FreeCoinState.SHOP, FreeCoinHandler.state);

		// Two more Escape presses, each given 0.6 seconds, end with the state at NOTHING and the
		// shop closed.
		Game.Key (KeyCode.Escape);
		Game.Wait (0.6f);
		Game.Key (KeyCode.Escape);
		Game.Wait (0.6f);
		Assert.Equal (FreeCoinHandler.FreeCoinState.NOTHING, FreeCoinHandler.state);
		Assert.False (Game.Open ("ShopDialog"));
	}

	[Fact]
	public void CartBarShowsCountsKeepsBonusCoinsAndOpensTheShop ()
	{
		Game.Load ("4,1,2,3,5");
		CartHandler cartBar = Game.Get<CartHandler> ("CartBar");
		Assert.Equal ("5", Game.Get<TextMesh> ("Magic").text);
		// BonusCoin adds one coin, 4 to 5, and saves it at once.
		cartBar.BonusCoin (null);
		Assert.Equal ("5,1,2,3,5", PlayerPrefs.GetString (CartHandler.KEY_CART));
		cartBar.HandleShopBtn ();
		Game.Wait (0.5f);
		Assert.True (Game.Open ("ShopDialog"));
		Assert.Equal ("5", Game.Get<Text> ("Coins").text);
	}

	[Fact]
	public void PaidPackAddsItsCoinsAndCountsTheLabelsUp ()
	{
		Game.Load ("10,0,0,0,0");
		Game.Get<FreeCoinHandler> ("FreeCoin").GetCoin ();
		Game.Frame ();
		Assert.Equal ("250 Gold Coins", Game.Get<ItemButtonController> ("Pack250").textItemName.text);
		// testStorePays makes the purchase succeed and is reset in finally. 10 plus 250 gives 260,
		// saved at once, but the third label has not yet reached 260; after 60 frames all three
		// labels read 260.
		Unibiller.testStorePays = true;
		try {
			Game.Get<ItemButtonController> ("Pack250").Purchase ();
		} finally {
			Unibiller.testStorePays = false;
		}
		Assert.Equal (260, FreeCoinHandler.cart.coin);
		Assert.StartsWith ("260,", PlayerPrefs.GetString (CartHandler.KEY_CART));
		Assert.NotEqual ("260", Game.Label (2));
		Game.Frame (60);
		Assert.Equal (new [] { "260", "260", "260" }, new [] { Game.Label (0), Game.Label (1), Game.Label (2) });
	}

	[Fact]
	public void UnpaidPackAddsNothingAndAnUnknownPackIsHidden ()
	{
		Game.Load ("10,0,0,0,0");
		Game.Get<FreeCoinHandler> ("FreeCoin").GetCoin ();
		Game.Frame ();
		// Without testStorePays the purchase adds nothing, and the saved cart stays as loaded.
		Game.Get<ItemButtonController> ("Pack100").Purchase ();
		Assert.Equal (10, FreeCoinHandler.cart.coin);
		Assert.Equal ("10,0,0,0,0", PlayerPrefs.GetString (CartHandler.KEY_CART));

		// After restoring transactions, a pack with an id the store does not know is hidden, while
		// Pack500 stays shown.
		Game.Get<ItemButtonController> ("Pack100").itemID = "com.example.unknown";
		Game.Get<GetCoinHandler> ("GetCoinDialog").Button_RestoreTransactions ();
		Assert.False (Game.Open ("Pack100"));
		Assert.True (Game.Open ("Pack500"));
	}
}
