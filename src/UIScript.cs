/*
 * Drives the in-level HUD and its dialogs. Start freezes time, shows the objective panel, and
 * picks a time limit and texts by build index; BtnOk then resumes time and starts the countdown.
 * Each frame, Update checks the health bar fill, the static AIBehaviour.dieint kill count and the
 * remaining time, opening the failed dialog or scheduling the success dialog, and then refreshes
 * every counter text. GiveCash slides the dollar icon toward the cash dialog for two seconds,
 * after which DollarMethod banks the cash. The menu buttons clear the kill counters, including the
 * static one, before leaving the scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class UIScript : MonoBehaviour {

	public int score;//score

	public Text levelTimeText;//level time


	public GameObject btn_pause;//pause btn in game scene

	public  GameObject objective;//mission off tag

	public  GameObject bomb;//show on the level 5 after complete mission

	public GameObject dia_pause;//pause dialouge
	public GameObject dia_success;//success dialouge
	public GameObject dia_failed;//failed dialouge
	public GameObject dia_cash;

	public GameObject dollarImage;
	public GameObject fadePanel;

	public GameObject HeadShotimg;


	public Text cashText; //show gives cash text

	public Text whatGunText;


	public Text cashcomtxt;
	public Text dieenmytxt;
	public Text cashcomtxt1;
	public Text dieenmytxt1;
	public Text headshottext1;

	/// <summary>
	/// Cash earned in this level, shown on three texts; it rises by 50 each time DollarMethod runs.
	/// </summary>
	private int cashCounter;
	private int howManyCash;
	/// <summary>
	/// The dollar icon's starting position, captured in Start so DollarMethod can put the icon back
	/// after it slides.
	/// </summary>
	private Vector3 dollarPrePos;
	/// <summary>
	/// True while the icon is sliding, from GiveCash until DollarMethod runs.
	/// </summary>
	private bool dollarCheck;
    /// <summary>
    /// The countdown runs only while this is true; BtnOk sets it and Dia_Success clears it.
    /// </summary>
    private bool startTime;
    public  Text objectiveText;

    private AsyncOperation ao;


    public  int dieenmyint;
	public  int headshotint;
	public int totalkill;
	public Text headshottext;
    public GameObject loadingScreenBG;
    public Image fillImage;


    public Image Phealth;
    public int tootalenemykill;
    /// <summary>
    /// Remaining seconds. Start replaces this with a per-scene value, which is 520 for any build
    /// index not listed.
    /// </summary>
    float levelTime = 100;
    void Start()
    {
    	bomb.SetActive (false);


    	// Time stays frozen while the objective panel shows, until BtnOk or Escape resumes it.
    	Time.timeScale = 0;
        cashCounter = 0;
        howManyCash = 0;

		loadingScreenBG.SetActive(false);

        dollarImage.SetActive(false);
        dollarCheck = false;
        dollarPrePos = dollarImage.transform.position;
        objective.SetActive(true);


		// The build index picks the time limit and texts. Index 4 sets no recommended-gun text.
		if(SceneManager.GetActiveScene().buildIndex==4)
		{
			objectiveText.text="first! blast the Door and Get out of the room and escape your partner.";
			levelTime = 500;
			Debug.Log("Level Time "+levelTime);
		}
        else if (SceneManager.GetActiveScene().buildIndex == 5)
        {
			levelTime = 500;

			whatGunText.text = "Recommended Gun  :  Sniper";
			objectiveText.text=" Target those enemies and shoot them. and difuse the bomb";
        }
		else if (SceneManager.GetActiveScene().buildIndex == 6)
        {
			levelTime = 150;

        	whatGunText.text = "Recommended Gun  :  M4";
			objectiveText.text="There are mines on the way. Destroy the mines and shoot the enemy soldiers.";
        }
		else if (SceneManager.GetActiveScene().buildIndex == 7)
        {
			levelTime = 160;

        	whatGunText.text = "Recommended Gun  :  Sniper";
			objectiveText.text="Shoot all enemies. and difuse the bomb";
        }
		else if (SceneManager.GetActiveScene().buildIndex == 8)
        {
			levelTime = 170;

        	whatGunText.text = "Recommended Gun  :  Sniper";
			objectiveText.text="Destroy the whole base. Shot all the exploding barrels.";
        }
		else if (SceneManager.GetActiveScene().buildIndex == 9)
        {
			levelTime = 300;

        	whatGunText.text = "Recommended Gun  :  M4";
			objectiveText.text=" Enemy tenure the Dockyard. Find and shoot them all.";
        }
		else if (SceneManager.GetActiveScene().buildIndex == 10)
        {
			levelTime = 250;

        	whatGunText.text = "Recommended Gun  :  Shot Gun";
			objectiveText.text="Climb up the Ladder to get perfect shots to destroy enemies.";
        }
		else if (SceneManager.GetActiveScene().buildIndex == 11)
        {
			levelTime = 450;

        	whatGunText.text = "Recommended Gun  :  Sniper";
			objectiveText.text=" perfect shots through Sniper. Find and hunt enemies.";
        }
		else if (SceneManager.GetActiveScene().buildIndex == 12)
        {
			levelTime = 400;

        	whatGunText.text = "Recommended Gun  :  Shot Gun";
			objectiveText.text="A wave of Enemy is comming. Shoot them all.";
        }
		else if (SceneManager.GetActiveScene().buildIndex == 13)
        {
			levelTime = 370;

        	whatGunText.text = "Recommended Gun  :  Shot Gun";
			objectiveText.text="perfect shots through Sniper. Find and hunt enemies..";
        }
		else if (SceneManager.GetActiveScene().buildIndex == 14)
        {
			levelTime = 420;

        	whatGunText.text = "Recommended Gun  :  Shot Gun";
			objectiveText.text="Enemy tenure the Dockyard. Find and shoot them all";
        }
		else if (SceneManager.GetActiveScene().buildIndex == 15)
        {
			levelTime = 500;

        	whatGunText.text = "Recommended Gun  :  Shot Gun";
			objectiveText.text="you are on the red level alert postion be carefull";
        }
		else if (SceneManager.GetActiveScene().buildIndex == 16)
        {
			levelTime = 550;

        	whatGunText.text = "Recommended Gun  :  Shot Gun";
			objectiveText.text="A wave of Enemy is comming. Shoot them all.";
        }
		else
		{
			levelTime = 520;

			whatGunText.text = "Recommended Gun  :  AK47";
			objectiveText.text = "Clear all Dockyard from enemies";
		}
	}


	// Update is called once per frame
	void Update ()
	{
		// 100 steps of 0.01 leave a float a little above 0, so below half a step counts as empty.
		if(Phealth.GetComponent<Image>().fillAmount<0.005f)
		{
			Dia_Failed();
		}


    	headshottext.text=headshotint.ToString();
		headshottext1.text=headshotint.ToString();

		// Mirrors the static kill count kept on AIBehaviour. The menu buttons reset it because a
		// static value outlives a scene load.
		dieenmyint = AIBehaviour.dieint;

		// Once kills match the target, Dia_Success is scheduled two seconds later; for example,
		// tootalenemykill 10 and dieint 10 schedule it. The check repeats every frame while the
		// counts stay equal.
		if(AIBehaviour.dieint==tootalenemykill)
		{
			Invoke("Dia_Success",2f);
		}
		// Escape does the same as OK: time resumes and the countdown starts. Not while paused.
		if (Input.GetKeyDown(KeyCode.Escape) && !dia_pause.activeSelf)
		{
			BtnOk();
		}

		// Uses scaled delta time, so setting timeScale to 0 also halts the countdown.
		if (startTime)
        {
			levelTime -= Time.deltaTime;
        }

		// Fails once less than a second remains, which is when the shown integer reads 0; for
		// example, 0.7 truncates to 0.
		if(levelTime<1)
		{
		Dia_Failed();
		}

        levelTimeText.text = ((int)levelTime).ToString();


        // Slerp with a factor of 1.5 times delta moves the icon a fraction of the remaining
        // distance toward the cash dialog's first child each frame, so it eases in rather than
        // arriving at a fixed speed.
        if (dollarCheck)
        {
            dollarImage.transform.position = Vector3.Slerp(dollarImage.transform.position,
                dia_cash.transform.GetChild(0).transform.position, Time.deltaTime * 1.5f);
        }

        cashcomtxt.text = cashCounter.ToString();
		dieenmytxt.text = dieenmyint.ToString();

		cashText.text = cashCounter.ToString();
		cashcomtxt1.text = cashCounter.ToString();
		dieenmytxt1.text = dieenmyint.ToString();


	}


	public void ShowFadePanel()
	{
		
		fadePanel.SetActive(true);


	}

	public void Dia_Success()
	{
        // Saves the highest completed build index under the key opll, except in Level10; for
        // example, finishing index 7 with a stored 5 saves 7, while finishing index 4 keeps 5.
        if (Application.loadedLevelName != "Level10") {
            if (PlayerPrefs.GetInt("opll") < Application.loadedLevel) {
                PlayerPrefs.SetInt("opll", Application.loadedLevel);
            }
        }
		btn_pause.SetActive (false);
		dia_success.SetActive (true);
		startTime = false;
       
    }
	public void PlayerHealthDec()
	{
			// Starting from a full bar, 100 calls reach the failure threshold checked in Update;
			// the Image keeps the fill within 0 to 1.
			Phealth.GetComponent<Image>().fillAmount -=0.01f;
	}
	public  void Dia_Failed()
	{
        // Freezes time, which also stops the countdown.
        Time.timeScale = 0;
        dia_failed.SetActive(true);
    }


	public void Dia_Paused()
	{
		Time.timeScale =0;
		dia_pause.SetActive(true);	
	}
	//////////////// buttons
	public void Btn_MainMenu()
	{
		// Time is set back to 1 before loading, because timeScale is global and carries into the
		// next scene.
		tootalenemykill=0;
		headshotint=0;
		dieenmyint =0;
		AIBehaviour.dieint=0;
		GameObject.FindGameObjectWithTag("Admob").GetComponent<AdmobAds>().ShowInterstitial();
		Time.timeScale=1;
		Application.LoadLevel("Main Menu");
	}
	public void Btn_Paused()
	{
		Dia_Paused();
	}
	public void Btn_Restart()
	{
		tootalenemykill=0;
        Application.LoadLevel("LevelSelection");

        headshotint = 0;
        dieenmyint = 0;
        AIBehaviour.dieint = 0;
        GameObject.FindGameObjectWithTag("Admob").GetComponent<AdmobAds>().ShowInterstitial();
        Time.timeScale = 1;
        // Loads build index 3 asynchronously behind the loading panel.
        LoadTheLevel(3);
    }

    

	public void Btn_Resume()
	{
		Time.timeScale=1;
		dia_pause.SetActive(false);
	}
	public void Btn_Next()
	{
		Time.timeScale=1;
		LoadTheLevel (3);
		tootalenemykill=0;
		headshotint=0;
		dieenmyint =0;
		AIBehaviour.dieint=0;
		Application.LoadLevel("LevelSelection");
    }
	public void BtnOk()
	{
		Time.timeScale=1;
		startTime=true;
		objective.SetActive(false);
	}
	public void BtnLevels()
	{
		Time.timeScale=1;
		Application.LoadLevel("LevelSelection");
		tootalenemykill=0;
		headshotint=0;
		dieenmyint =0;
		AIBehaviour.dieint=0;
		GameObject.FindGameObjectWithTag("Admob").GetComponent<AdmobAds>().ShowInterstitial();
	}

    /// <summary>
    /// Shows the loading panel and bar, then starts the coroutine that fills the bar from the async
    /// progress.
    /// </summary>
    public void LoadTheLevel(int sceneIndex)
    {
		loadingScreenBG.gameObject.SetActive(true);
		fillImage.gameObject.SetActive(true);
        StartCoroutine(LoadLevelWithRealProgressBar(sceneIndex));
    }

    IEnumerator LoadLevelWithRealProgressBar(int sceneIndex)
	{
		// allowSceneActivation is true, so the new scene takes over as soon as loading completes
		// and the loop ends.
		ao = SceneManager.LoadSceneAsync(sceneIndex);
		ao.allowSceneActivation = true;
		while (!ao.isDone)
		{
			fillImage.fillAmount = ao.progress;

			// A reported progress of exactly 0.9 is drawn as a full bar.
			if (ao.progress == 0.9f)
			{
				fillImage.fillAmount = 1.0f;
			}

			// Waits one frame per pass so the bar redraws while loading continues.
			yield return null;
		}
	}

    public void GiveCash()
    {
        dollarImage.gameObject.SetActive(true);
        dollarCheck = true;
        // After two seconds of scaled time, the cash is banked and the icon is reset.
        Invoke("DollarMethod", 2.0f);
    }
    public void HeadShot()
    {
    	HeadShotimg.gameObject.SetActive(true);
    	headshotint++;
    	// headshottime hides the headshot image two seconds later.
    	Invoke("headshottime",2.0f);
    }
    void headshottime()
    {
    	HeadShotimg.gameObject.SetActive(false);
    }

    private void DollarMethod()
    {
        // Adds 50 to this level's count and to the saved Cash total; for example, a saved 200
        // becomes 250.
        cashCounter += 50;
        howManyCash = 50;
        PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + howManyCash);
        dollarCheck = false;
        dollarImage.transform.position = dollarPrePos;
        dollarImage.gameObject.SetActive(false);
    }
}
