/*
 * Drives the main menu by switching the six objects in MenuPanel on and off, and passes the chosen
 * level and mode to later scenes through static fields. Start restores saved state. It hides
 * purchase buttons, unlocks level buttons up to the saved LevelsCompleted count, and opens either
 * panel 1 or panel 0, depending on a one-shot NextMission flag. Picking a level shows panel 5, may
 * show an interstitial ad, and loads scene 2 one second later. Escape and BackClick step backwards
 * through the same panels.
 */
using StartApp;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour
{
    /// <summary>
    /// Indexed 0 to 5 everywhere, so it needs at least six entries. Panel 0 is shown on a normal
    /// start and by QuitNo, 1 by PlayClick, 2 by ModeSelection, 4 by QuitPanel and 5 by
    /// LoadingPanel.
    /// </summary>
    public GameObject[] MenuPanel;
    /// <summary>
    /// Its children are the level buttons in order; Start makes the first LevelsCompleted of them
    /// interactable.
    /// </summary>
    public GameObject LevelSelectionpanel;
    /// <summary>
    /// Index 0 is shown while audio plays and index 1 while AudioListener is paused; SoundClick
    /// reads the current sprite to decide which way to toggle.
    /// </summary>
    public Sprite[] Sounds;
    public GameObject Sound1;
    public AudioClip Button;
    public AudioSource Source;
    /// <summary>
    /// Static, so it survives the load of scene 2, where PlayerManager reads it to pick end points,
    /// trailers and spawn positions.
    /// </summary>
    public static int CurrentLevel;
    public static int CurrentMode;

    [SerializeField]
    InappPurchases Inapp;
    /// <summary>
    /// Restores the saved audio state whenever the menu is enabled. A stored IsSound of 1 pauses
    /// all audio; anything else, including a missing key read as 0, unpauses it.
    /// </summary>
    private void OnEnable()
    {
        if (PlayerPrefs.GetInt("IsSound") == 1)
        {
            AudioListener.pause = true;
            Sound1.GetComponent<Image>().sprite = Sounds[1];
        }
        else
        {
            
            AudioListener.pause = false;
            Sound1.GetComponent<Image>().sprite = Sounds[0];
        }
    }
    private void Start()
    {

        // A stored removeads of 1 hides the first purchase object, and 20 or more completed levels
        // hides the second.
        if(PlayerPrefs.GetInt("removeads", 0) == 1)
        {
            Inapp.inapp[0].SetActive(false);
        }
        if (PlayerPrefs.GetInt("LevelsCompleted", 0) >= 20)
        {
            Inapp.inapp[1].SetActive(false);
        }

        // Replaces the inspector value with the AudioSource on the object named SoundManager.
        // Every click sound plays through it, so that object must exist when Start runs.
        Source = GameObject.Find("SoundManager").GetComponent<AudioSource>();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Seeds the count at 1 on first run so that the loop below unlocks the first level button.
        if (!PlayerPrefs.HasKey("LevelsCompleted"))
        {
            PlayerPrefs.SetInt("LevelsCompleted", 1);
        }

        // timeScale is global and persists across scene loads, so a pause left over from gameplay
        // is cleared here.
        Time.timeScale = 1;

        // NextMission is a one-shot flag: when it is 1 the menu opens straight on panel 1, and it
        // is reset to 0 just after so the next visit starts on panel 0.
        if (PlayerPrefs.GetInt("NextMission") == 1)
        {
            PlayClick();
        }
        else
        {
            if (!MenuPanel[0].activeSelf)
            {
                MenuPanel[0].SetActive(true);
            }
            if (MenuPanel[1].activeSelf)
            {
                MenuPanel[1].SetActive(false);
            }
            if (MenuPanel[2].activeSelf)
            {
                MenuPanel[2].SetActive(false);
            }
            if (MenuPanel[3].activeSelf)
            {
                MenuPanel[3].SetActive(false);
            }
            if (MenuPanel[4].activeSelf)
            {
                MenuPanel[4].SetActive(false);
            }
            if (MenuPanel[5].activeSelf)
            {
                MenuPanel[5].SetActive(false);
            }
        }
        PlayerPrefs.SetInt("NextMission", 0);
        // Unlocks buttons 0 to LevelsCompleted-1, capped at the child count; for example,
        // LevelsCompleted 3 unlocks the first three buttons.
        for (int l = 0; l < PlayerPrefs.GetInt("LevelsCompleted") && l < LevelSelectionpanel.transform.childCount; l++)
        {
            LevelSelectionpanel.transform.GetChild(l).GetComponent<Button>().interactable = true;
		}
    }

    private void Update()
    {
        // Uses the same branch order as BackClick but shows no ad. With panel 0 up, it toggles
        // panel 4 over it; from panel 1 or 3 it returns to panel 0; from panel 2 it returns to
        // panel 1.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Source.PlayOneShot(Button, 1.0f);
            if (MenuPanel[0].activeSelf == true && MenuPanel[4].activeSelf == false)
            {
                MenuPanel[4].SetActive(true);
            }
            else if (MenuPanel[0].activeSelf == true && MenuPanel[4].activeSelf == true)
            {
                MenuPanel[4].SetActive(false);
            }
            else if (MenuPanel[1].activeSelf == true || MenuPanel[3].activeSelf == true)
            {
                MenuPanel[0].SetActive(true);
                if (MenuPanel[1].activeSelf)
                {
                    MenuPanel[1].SetActive(false);
                }
                if (MenuPanel[2].activeSelf)
                {
                    MenuPanel[2].SetActive(false);
                }
                if (MenuPanel[3].activeSelf)
                {
                    MenuPanel[3].SetActive(false);
                }
            }
            else if (MenuPanel[2].activeSelf == true)
            {
                MenuPanel[1].SetActive(true);
                MenuPanel[2].SetActive(false);
            }
        }
    }

    public void Linkar()
    {
        Source.PlayOneShot(Button, 1.0f);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app1");
    }


    public void Link2()
    {
        Source.PlayOneShot(Button, 1.0f);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app2");
    }

    /// <summary>
    /// Leaves only panel 1 active; Start also calls it when NextMission is set.
    /// </summary>
    public void PlayClick()
    {
        Source.PlayOneShot(Button, 1.0f);
        if (MenuPanel[0].activeSelf)
        {
            MenuPanel[0].SetActive(false);
        }
        if (!MenuPanel[1].activeSelf)
        {
            MenuPanel[1].SetActive(true);
        }
        if (MenuPanel[2].activeSelf)
        {
            MenuPanel[2].SetActive(false);
        }
        if (MenuPanel[3].activeSelf)
        {
            MenuPanel[3].SetActive(false);
        }
        if (MenuPanel[4].activeSelf)
        {
            MenuPanel[4].SetActive(false);
        }
        if (MenuPanel[5].activeSelf)
        {
            MenuPanel[5].SetActive(false);
        }
    }

    /// <summary>
    /// Stores the mode in the static field, then leaves only panel 2 active.
    /// </summary>
    public void ModeSelection(int ModeNum)
    {
        Source.PlayOneShot(Button, 1.0f);
        CurrentMode = ModeNum;
        if (MenuPanel[0].activeSelf)
        {
            MenuPanel[0].SetActive(false);
        }
        if (MenuPanel[1].activeSelf)
        {
            MenuPanel[1].SetActive(false);
        }
        if (!MenuPanel[2].activeSelf)
        {
            MenuPanel[2].SetActive(true);
        }
        if (MenuPanel[3].activeSelf)
        {
            MenuPanel[3].SetActive(false);
        }
        if (MenuPanel[4].activeSelf)
        {
            MenuPanel[4].SetActive(false);
        }
        if (MenuPanel[5].activeSelf)
        {
            MenuPanel[5].SetActive(false);
        }
    }

    /// <summary>
    /// Saves the level, swaps to the loading panel and shows an interstitial unless ads were
    /// removed. It then loads after one second via Invoke, which finds LevelToLoad by name, so
    /// renaming that method breaks the delay.
    /// </summary>
    public void LevelSelection(int LevelNum)
    {
        Source.PlayOneShot(Button, 1.0f);
        CurrentLevel = LevelNum;
        LoadingPanel();

        if(PlayerPrefs.GetInt("removeads", 0) == 0)
        {
            AdsManager.Instance.ShowInterstitial();
        }

        Invoke("LevelToLoad", 1f);
    }

    public void LoadingPanel()
    {
        if (MenuPanel[0].activeSelf)
        {
            MenuPanel[0].SetActive(false);
        }
        if (MenuPanel[1].activeSelf)
        {
            MenuPanel[1].SetActive(false);
        }
        if (MenuPanel[2].activeSelf)
        {
            MenuPanel[2].SetActive(false);
        }
        if (MenuPanel[3].activeSelf)
        {
            MenuPanel[3].SetActive(false);
        }
        if (MenuPanel[4].activeSelf)
        {
            MenuPanel[4].SetActive(false);
        }
        if (!MenuPanel[5].activeSelf)
        {
            MenuPanel[5].SetActive(true);
        }
    }

    public void LevelToLoad()
    {
        Source.PlayOneShot(Button, 1.0f);
        // Loads by build index, so the scene order in the build settings decides which scene
        // opens.
        SceneManager.LoadScene(2);
    }

    public void SoundClick()
    {
        Source.PlayOneShot(Button, 1.0f);
        // The shown sprite is the toggle state. With icon 0 the click pauses audio, saves 1 and
        // switches to icon 1; otherwise it does the reverse, and OnEnable reads the saved value
        // back.
        if (Sound1.GetComponent<Image>().sprite == Sounds[0])
        {
            PlayerPrefs.SetInt("IsSound", 1);
            AudioListener.pause = true;
            Sound1.GetComponent<Image>().sprite = Sounds[1];
        }
        else
        {
            PlayerPrefs.SetInt("IsSound", 0);
            Sound1.GetComponent<Image>().sprite = Sounds[0];
            AudioListener.pause = false;
        }
    }

    public void RateUs()
    {
        Source.PlayOneShot(Button, 1.0f);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app3");
    }

    /// <summary>
    /// Does the same navigation as Escape in Update, then requests a rewarded video on every press
    /// unless removeads is 1, whichever branch ran.
    /// </summary>
    public void BackClick()
    {
        Source.PlayOneShot(Button, 1.0f);
        if (MenuPanel[0].activeSelf == true && MenuPanel[4].activeSelf == false)
        {
            MenuPanel[4].SetActive(true);
        }
        else if (MenuPanel[0].activeSelf == true && MenuPanel[4].activeSelf == true)
        {
            MenuPanel[4].SetActive(false);
        }
        else if (MenuPanel[1].activeSelf == true || MenuPanel[3].activeSelf == true)
        {
            MenuPanel[0].SetActive(true);
            if (MenuPanel[1].activeSelf)
            {
                MenuPanel[1].SetActive(false);
            }
            if (MenuPanel[2].activeSelf)
            {
                MenuPanel[2].SetActive(false);
            }
            if (MenuPanel[3].activeSelf)
            {
                MenuPanel[3].SetActive(false);
            }
        }
        else if (MenuPanel[2].activeSelf == true)
        {
            MenuPanel[1].SetActive(true);
            MenuPanel[2].SetActive(false);
        }		
		if(PlayerPrefs.GetInt("removeads", 0) == 0)
        {
            AdsManager.Instance.ShowApLovinRewardedVideo();			
        }
	}

    /// <summary>
    /// Leaves only panel 4 active and, unless ads were removed, requests a rewarded video.
    /// </summary>
    public void QuitPanel()
    {
        Source.PlayOneShot(Button, 1.0f);
        if (MenuPanel[0].activeSelf)
        {
            MenuPanel[0].SetActive(false);
        }
        if (MenuPanel[1].activeSelf)
        {
            MenuPanel[1].SetActive(false);
        }
        if (MenuPanel[2].activeSelf)
        {
            MenuPanel[2].SetActive(false);
        }
        if (MenuPanel[3].activeSelf)
        {
            MenuPanel[3].SetActive(false);
        }
        if (!MenuPanel[4].activeSelf)
        {
            MenuPanel[4].SetActive(true);
        }
        if (MenuPanel[5].activeSelf)
        {
            MenuPanel[5].SetActive(false);
        }
		
		if(PlayerPrefs.GetInt("removeads", 0) == 0)
        {
            AdsManager.Instance.ShowApLovinRewardedVideo();			
        }
    }

    public void QuitYes()
    {
        Source.PlayOneShot(Button, 1.0f);
        Application.Quit();
    }

    /// <summary>
    /// Returns to the layout with only panel 0 active.
    /// </summary>
    public void QuitNo()
    {
        Source.PlayOneShot(Button, 1.0f);
        if (!MenuPanel[0].activeSelf)
        {
            MenuPanel[0].SetActive(true);
        }
        if (MenuPanel[1].activeSelf)
        {
            MenuPanel[1].SetActive(false);
        }
        if (MenuPanel[2].activeSelf)
        {
            MenuPanel[2].SetActive(false);
        }
        if (MenuPanel[3].activeSelf)
        {
            MenuPanel[3].SetActive(false);
        }
        if (MenuPanel[4].activeSelf)
        {
            MenuPanel[4].SetActive(false);
        }
        if (MenuPanel[5].activeSelf)
        {
            MenuPanel[5].SetActive(false);
        }
    }
}
