using UnityEngine;

public class interct : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update ()
	{

		// Checked every frame. Completing build index 5 or higher sets the scene unlock flag.
		if(PlayerPrefs.GetInt ("opll") >= 5)
		{
			PlayerPrefs.SetInt("scenelock",1);	
		}
	}
}
