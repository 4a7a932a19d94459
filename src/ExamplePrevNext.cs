using UnityEngine;



[System.Serializable]
public class ExamplePrevNext : MonoBehaviour {

	/*

	Just something approximately like the iPod next / previous in terms

	of behaviour you might want to use in your own projects.	To use

	place on empty GameObject and assign it's Control Creator script

	to the GameObject you want then creating your buttons inside.

	*/


	public SwipeControl swipeCtrl;


	public void Awake () {

		// Falls back to a SwipeControl on this same object, found by type name.
		if ( !swipeCtrl )

			swipeCtrl = (SwipeControl) GetComponent("SwipeControl");

	}



	public void OnGUI () {

		// Uses the swipe control's matrix so the GUI draws at the same scale.
		GUI.matrix = swipeCtrl.matrix;



		// disable the previous button when we are at the start

		if ( swipeCtrl.currentValue == 0 )

			GUI.enabled = false;

		GUI.enabled = true;



		// disable the next button when we are at the end

		if ( swipeCtrl.currentValue == swipeCtrl.maxValue )

			GUI.enabled = false;

		

		GUI.enabled = true;

	}

}
