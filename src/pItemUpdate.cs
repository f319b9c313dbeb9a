/*
 * Makes a power item follow the pointer every frame, 0.3 units above it at depth -5.1. Enabling
 * the item marks the field as processing.
 */
using UnityEngine;

public class pItemUpdate : MonoBehaviour {
	
	public Valuables.POWERITEM itemtype;
	Vector3 mousepos;
	Vector3 newpos;
	float dfHeight=-5.1f;

	void OnEnable(){

		GameController.action.GameState = GameState.PROCESSINGFIELD;
	}

	// Update is called once per frame
	void Update () {


		mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition); 
		newpos = new Vector3(mousepos.x, mousepos.y + 0.3f, dfHeight);
		gameObject.transform.position = newpos;
		
	}

	void OnDisable(){

		// Shifts the item away by 10 units on x and y.
		transform.position += new Vector3(10, 10, 0);
	}
}
