/*
 * Loads a StartApp ad at start and quits on Escape release unless StartApp's back-press handler
 * returns true.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using StartApp;

public class StartAppBackPlugin : MonoBehaviour
{
	
	 void Start ()
	{
		StartAppWrapper.loadAd();
	}
	
	 void Update ()
	{


		if (!Input.GetKeyUp(KeyCode.Escape) || StartAppWrapper.onBackPressed(gameObject.name))
			return;
		exit();
	}
	
	private void exit()
	{
		Application.Quit();
	}
}
