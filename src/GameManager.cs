/*
 * Runs one gameplay scene: it shows the mission briefing, counts down an optional time limit,
 * tracks a car health value and switches between the play, pause, game-over and level-complete
 * panels. Other scripts reach it through the static instance set in Awake; PlayerHealth and the
 * finish triggers call GameOver and LevelComplete. Both end states set
 * PlayerHealth.instance.isOver and freeze time 2 s later, and NextBtn advances the saved level in
 * Preferences before loading the Loading scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{

    public GameObject dailPause;
    public GameObject dailGamePlay;
    public GameObject dailGameOver;
    public GameObject dialLevelComplete;
    public GameObject pnWait;
    public GameObject pnWait2;
    public GameObject nextBtn;
    public RectTransform msnPanel;
    public Text gameMsgs;
    public Text levelNoText;
    Vector2 newPos = new Vector2(0, 1500);
    Vector2 orgPos;
    Image playerHealth;
    /// <summary>
    /// Car health on a 0 to 1 scale, used only by DamagingCar and separate from PlayerHealth's
    /// value.
    /// </summary>
    float currentHealth, totalHealth;
    string lastMSg;
    public AudioClip horn, siren, btnSound;
    AudioSource _audiosrc;

    public Text m_text;
    /// <summary>
    /// Seconds left in the time limit, set in the inspector; zero or less means no countdown runs.
    /// </summary>
    public float m_leftTime;
    int Minutes;
    int Seconds;


    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        _audiosrc = GetComponent<AudioSource>();
        pnWait2.SetActive(true);
        FadeScreen();
        Time.timeScale = 1;
        dailGamePlay.SetActive(true);

        currentHealth = 1f;
        totalHealth = 1f;

        levelNoText.text = Preferences.Instance.Level.ToString();

        // Levels above 20 get a fixed 120 s limit, and lower levels keep the inspector value.
        if (Preferences.Instance.Level > 20)
            m_leftTime = 120;


        orgPos = msnPanel.transform.position;
        msnPanel.gameObject.SetActive(true);       
        StartCoroutine(HideMsnBrfLate());
        // The wait overlay stays up for 3.5 s while the briefing panel shows for 7 s.
        Invoke("ExitWait", 3.5f);
    }

    void ExitWait()
    {        
        pnWait2.SetActive(false);
    }

    /// <summary>
    /// Uses scaled time, so it stalls while paused. Each call starts its own hide, so an earlier
    /// pending hide can close a briefing reopened later.
    /// </summary>
    IEnumerator HideMsnBrfLate()
    {
        yield return new WaitForSeconds(7);
        msnPanel.gameObject.SetActive(false);
    }

    public void ShowMsnBriefing()
    {
        gameMsgs.text = string.Empty;
        // Shows lastMSg in the briefing panel, hidden again 7 s later.
        gameMsgs.text = lastMSg;
        msnPanel.gameObject.SetActive(true);
        StartCoroutine(HideMsnBrfLate());
    }

    public void HideMsnBriefingNow()
    {
        msnPanel.gameObject.SetActive(false);
    }

    public void BtnPause()
    {
        ADManager._instance.showInsert();
        ADManager._instance.showBanner();
        // Time scale 0 freezes physics and scaled-time coroutines until BtnResume sets it back to
        // 1.
        Time.timeScale = 0;
        dailPause.SetActive(true);
        dailGamePlay.SetActive(false);
    }

    public void BtnResume()
    {
        Time.timeScale = 1;
        dailGamePlay.SetActive(true);
        dailPause.SetActive(false);
    }

    public void NextBtn()
    {
        dialLevelComplete.SetActive(false);
        FadeScreen();
        // Each Level and UnlockLevel change saves at once; UnlockLevel grows by one per completed
        // level but stops at the number of level objects in LevelManager.
        Preferences.Instance.Level++;
        if (Preferences.Instance.UnlockLevel < FindObjectOfType<LevelManager>().Levels.Length)
            Preferences.Instance.UnlockLevel++;
        // Writes the per-level unlock key that LevelSelection reads for the level just entered.
        PlayerPrefs.SetInt("level" + Preferences.Instance.Level, 1);
        print("========"+ Preferences.Instance.UnlockLevel);
        SceneManager.LoadScene("Loading");
    }

    public void BtnMainMenu()
    {
        FadeScreen();
        SceneManager.LoadScene("MainMenu");
        ADManager._instance.showInsert();
        ADManager._instance.showBanner();
    }
    bool isLC;
    
    public void GameOver()
    {
        ADManager._instance.showInsert();
        ADManager._instance.showBanner();
        print("Game Over");
        FadeScreen();
        dailGamePlay.SetActive(false);
        dailGameOver.SetActive(true);
        StartCoroutine(WaitGameOver());
        // isOver blocks further damage in PlayerHealth and stops the finish triggers from
        // completing the level.
        PlayerHealth.instance.isOver = true;
    }
    IEnumerator WaitGameOver()
    {
        yield return new WaitForSeconds(0F);
        // Time freezes 2 s after the call; both delays use scaled time, so a pause in between
        // postpones the freeze.
        yield return new WaitForSeconds(2);
        Time.timeScale = 0;
    }
    public void BtnReplay()
    {
        SceneManager.LoadScene("GamePlay");
    }

    public void LevelComplete()
    {
        // Example: finishing level 7 sets the key "level8" to 1.
        PlayerPrefs.SetInt("level" + (Preferences.Instance.Level + 1), 1);

        ADManager._instance.showBanner();
        ADManager._instance.showInsert();
        FadeScreen();
        dailGamePlay.SetActive(false);
        dialLevelComplete.SetActive(true);
        // isLC stops the countdown in Update, so the timer cannot end the game after completion.
        isLC = true;
        PlayerHealth.instance.isOver = true;
        // Level 40 has no following level, so its next button is hidden.
        if (Preferences.Instance.Level == 40)
        {
            nextBtn.SetActive(false);
        }
        StartCoroutine(WaitLevelComplete());
    }
    IEnumerator WaitLevelComplete()
    {
        yield return new WaitForSeconds(0F);
        yield return new WaitForSeconds(2);
        Time.timeScale = 0;

    }
    public static GameManager instance;

    public void DamagingCar(float damage)
    {
        // Example: from 1, a 0.4 hit leaves 0.6 and a further 0.6 hit reaches 0 and ends the game.
        // Health is never reset or clamped, so later hits call GameOver again.
        currentHealth -= damage;
        if (currentHealth <= 0)
        {
            GameOver();
        }
    }

    public void KilledPerson()
    {
        lastMSg = "Oh no.. You hit a person";
        ShowMsnBriefing();
    }

    void Update()
    {
        // Example: m_leftTime 125.7 shows "2:05". Once the subtraction reaches 0 or below,
        // GameOver runs once and this condition stays false afterwards.
        if (m_leftTime > 0 && !isLC)
        {
            m_leftTime -= Time.deltaTime;
            Minutes = GetLeftMinutes();
            Seconds = GetLeftSeconds();
            if (m_leftTime > 0)
                m_text.text = Minutes + ":" + Seconds.ToString("00");
            else
            {
                GameOver();
            }
        }
    }

    float GetInitialTime()
    {
        return Minutes * 60f + Seconds;
    }

    int GetLeftMinutes()
    {
        return Mathf.FloorToInt(m_leftTime / 60);
    }

    int GetLeftSeconds()
    {
        return Mathf.FloorToInt(m_leftTime % 60);
    }




    /// <summary>
    /// The Button argument is not used; the clip plays once on the shared AudioSource.
    /// </summary>
    public void SirenPlay(Button btn)
    {
        _audiosrc.PlayOneShot(siren);
    }
    public void HornPlay(Button btn)
    {
        _audiosrc.PlayOneShot(horn);
    }

    public void FadeScreen()
    {
        pnWait.GetComponent<Animator>().Play("FadeScreen");
    }
}
