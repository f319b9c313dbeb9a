/*
 * Reads and writes PlayerPrefs strings, with a cart stored as five comma-separated integers.
 */
using System;
using UnityEngine;
using SimpleJSON;

public class DataUtil
{
	public static void SaveData(string key,string val) {
		if (key != null && key != string.Empty && val != null) {
			PlayerPrefs.SetString (key,val);
		}
	}

	public static string GetData(string key) {
		if (key != null && key != string.Empty) {
			return PlayerPrefs.GetString(key);
		}
		else
			return string.Empty;
	}

	public static void SaveCartToPlayerPref(string key, Cart cart) {
		try {
			if (cart != null) {
				// The order is coin, boom, h_set, v_set, magic. A cart with 12 coins and counts 3,
				// 0, 1, 2 is saved as "12,3,0,1,2". A null cart writes nothing.
				string val = cart.coin + ","
					+ cart.boom + ","
						+ cart.h_set + ","
							+ cart.v_set + ","
							+ cart.magic;
				PlayerPrefs.SetString(key, val);
			}
		}
		catch (Exception e) {
			Debug.LogError("SaveDataException :" + e.ToString());
		}
	}
	
	public static Cart LoadCartFromPlayerPref(string key) {
		Cart cart = new Cart ();
		// The "null" default marks a missing key. In that case the new Cart is returned unchanged,
		// as it also is when fewer than five fields are stored.
		string val = PlayerPrefs.GetString (key, "null");
		if (!val.Equals ("null")) {
			try {
				string[] vals = val.Split(',');
				if (vals.Length >= 5) {
					cart.coin = int.Parse(vals[0]);
					cart.boom = int.Parse(vals[1]);
					cart.h_set = int.Parse(vals[2]);
					cart.v_set = int.Parse(vals[3]);
					cart.magic = int.Parse(vals[4]);
				}
			}
			catch (Exception e) {
				// A field that fails to parse stops the reading. Fields parsed before it keep
				// their values.
				Debug.LogError("MetaData read error :" + e.ToString());
			}
		}

		return cart;
	}
}
