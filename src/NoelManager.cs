/*
 * Runs three timed gift boxes and a gift that falls during a Normal round, keeping their progress
 * in PlayerPrefs. Start and every claim call UpdateDate, which on a new calendar day resets each
 * box's claim count and the in-game first-drop flag. Each frame the three SetTimeGiftText methods
 * add frame time to a stored timer for each box. While the main panel shows, they print the time
 * left and call SetGiftBtnNoel to make a box tappable once its cooldown ends. PressedGiftBtnNoel
 * shows the rolled reward, counts the claim, locks a box after five claims in a day, and restarts
 * its cooldown.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using System;
using System.Globalization;

public class NoelManager : MonoBehaviour {

    // gift noel 1
    private StateGift stateGift1;
    /// <summary>
    /// Idle while a box counts down and Open once its cooldown is over; the new state is compared
    /// with this each frame, so an animation change happens only on a switch.
    /// </summary>
    private StateGift stateGift2;
    private StateGift stateGift3;
    /// <summary>
    /// Set once the animation for a box's current state has started, so SetAnimation is not called
    /// again every frame; cleared on a state switch so the next call plays the new animation.
    /// </summary>
    bool isRunGiftAnim1 = false;
    bool isRunGiftAnim2 = false;
    bool isRunGiftAnim3 = false;


    public SkeletonGraphic giftAnim1;
    public SkeletonGraphic giftAnim2;
    public SkeletonGraphic giftAnim3;

    private bool isGiftCollected1 = false;
    public Text timeGiftTxt1;
    private int timeGiftCur1;
    /// <summary>
    /// Cooldown of box 1 in minutes; the timer text works from timeGift1 * 60 seconds.
    /// </summary>
    [SerializeField]
    private int timeGift1;
    public Text giftTxt1;

    /// <summary>
    /// Reward shown on box 1 and given on its next claim; rolled again after each claim.
    /// </summary>
    private int giftNoel1;

    // gift noel 2
    private bool isGiftCollected2 = false;
    public Text timeGiftTxt2;
    private int timeGiftCur2;
    [SerializeField]
    private int timeGift2;
    public Text giftTxt2;

    private int giftNoel2;

    // gift noel 3
    private bool isGiftCollected3 = false;
    public Text timeGiftTxt3;
    private int timeGiftCur3;
    [SerializeField]
    private int timeGift3;
    public Text giftTxt3;

    private int giftNoel3;

    public static NoelManager instance;

    // gift noel in game
    [SerializeField]
    private bool isCountGiftFall;
    /// <summary>
    /// True while a spawned gift is falling; it stops the countdown until OnGiftOnGround clears it.
    /// </summary>
    [SerializeField]
    private bool isFalling;
    /// <summary>
    /// Seconds counted toward waitTime, which is drawn from 5 to 8, or set to 1 for the first drop
    /// of the day.
    /// </summary>
    [SerializeField]
    private float curTime;
    [SerializeField]
    private float waitTime;

    /// <summary>
    /// Horizontal range for spawning the falling gift; minX also gives the spawn height.
    /// </summary>
    public Transform minX;
    public Transform maxX;

    public GameObject giftNoelPrefab;
    public GameObject prefabEffectGift;

    /// <summary>
    /// Whole calendar days since the saved open day, set by UpdateDate; 1 on the very first run so
    /// that the reset branch saves the date.
    /// </summary>
    [HideInInspector]
    public int lastOpenedDays = -1;

    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
    }

    // Use this for initialization
    void Start () {
        // Runs before the lock checks below, so on a new day yesterday's claim counts are already
        // cleared when they are read.
        UpdateDate();
        giftNoel1 = PlayerPrefs.GetInt("GiftNoel1");
        giftNoel2 = PlayerPrefs.GetInt("GiftNoel2");
        giftNoel3 = PlayerPrefs.GetInt("GiftNoel3");

        // A stored reward of 0 means none was saved, so a new one is rolled and saved; Random.Range
        // with ints excludes the upper bound, so box 1 gives 35 to 49.
        if(giftNoel1 == 0)
        {
            giftNoel1 = UnityEngine.Random.Range(35, 50) *1 ;
            PlayerPrefs.SetInt("GiftNoel1", giftNoel1);
        }

        if (giftNoel2 == 0)
        {
            giftNoel2 = UnityEngine.Random.Range(50, 100) * 1;
            PlayerPrefs.SetInt("GiftNoel2", giftNoel2);
        }

        if (giftNoel3 == 0)
        {
            giftNoel3 = UnityEngine.Random.Range(125, 200) * 1;
            PlayerPrefs.SetInt("GiftNoel3", giftNoel3);
        }

        // A box already claimed five times today starts locked: not tappable, labels hidden, idle
        // animation.
        if(PlayerPrefs.GetInt("CountGiftNoel1") >= 5)
        {
            giftAnim1.raycastTarget = false;
            timeGiftTxt1.transform.parent.gameObject.SetActive(false);
            giftTxt1.transform.parent.gameObject.SetActive(false);
            giftAnim1.AnimationState.SetAnimation(0, "idle", true);
        }

        if (PlayerPrefs.GetInt("CountGiftNoel2") >= 5)
        {
            giftAnim2.raycastTarget = false;
            timeGiftTxt2.transform.parent.gameObject.SetActive(false);
            giftTxt2.transform.parent.gameObject.SetActive(false);
            giftAnim2.AnimationState.SetAnimation(0, "idle", true);
        }

        if (PlayerPrefs.GetInt("CountGiftNoel3") >= 5)
        {
            giftAnim3.raycastTarget = false;
            timeGiftTxt3.transform.parent.gameObject.SetActive(false);
            giftTxt3.transform.parent.gameObject.SetActive(false);
            giftAnim3.AnimationState.SetAnimation(0, "idle", true);
        }
    }
	
	// Update is called once per frame
	void Update () {
        // Box timers tick before the tutorial and mode checks, so they count down in every state
        // and mode.
        SetTimeGiftText1();
        SetTimeGiftText2();
        SetTimeGiftText3();
        // With isPlayTutorial at 0 nothing below runs; otherwise the falling gift runs only in
        // Normal mode while the state is RunningGame.
        if(GameController.instance.isPlayTutorial == 0)
        {
            return;
        }
        else if(GameController.instance.modePlay == Mode.Normal)
        {
            if (GameController.instance.stateGame == StateGame.RunningGame)
            {
                // Arms one wait: the first drop of the day (CountGiftNoelIngame 0) comes after 1
                // second, later ones after 5 to 8 seconds.
                if (isCountGiftFall == false)
                {
                    isCountGiftFall = true;
                    curTime = 0;
                    waitTime = UnityEngine.Random.Range(5f, 8f);
                    if (PlayerPrefs.GetInt("CountGiftNoelIngame") == 0)
                    {
                        waitTime = 1;
                    }
                }
                else
                {
                    if (isFalling == false)
                    {
                        curTime += Time.deltaTime;
                        if (curTime >= waitTime)
                        {
                            float randomPercent = UnityEngine.Random.Range(0f, 1f);
                            // The chance grows with Time.time, which counts seconds since the app
                            // started rather than since the round began. 0.1 * 1.08^(t/30) is 0.1
                            // at 0 s and about 0.216 at 300 s, and it reaches the 0.3 cap near 428
                            // s. The first drop of the day is certain.
                            float percent = Mathf.Clamp((0.1f * Mathf.Pow(1.08f, Time.time / 30)), 0.1f, 0.3f);
                            if(PlayerPrefs.GetInt("CountGiftNoelIngame") == 0)
                            {
                                percent = 1;
                            }
                            if (randomPercent < percent)
                            {
                                float randX = UnityEngine.Random.Range(minX.transform.position.x, maxX.transform.position.x);

                                // With control 1 the x position is mirrored about world x = 0.
                                if (GameController.instance.control == 1)
                                {
                                    randX = -randX;
                                }
                                // Spawned under the shared pool transform at minX's height;
                                // isFalling then holds the countdown until OnGiftOnGround.
                                GameObject p = giftNoelPrefab.Spawn(Manager.instance.poolTF, new Vector3(randX, minX.transform.position.y, 0));
                                p.GetComponent<GiftNoel>().OnStart();

                                isFalling = true;

                                // Marks today's first drop as done until UpdateDate resets it on a
                                // new day.
                                PlayerPrefs.SetInt("CountGiftNoelIngame", 1);
                            }
                            else
                            {
                                // A failed roll clears the armed flag, so the next frame draws a
                                // fresh wait and rolls again.
                                isCountGiftFall = false;
                                isFalling = false;
                            }
                        }
                    }
                }
            }
        }
	}

    public void OnGiftOnGround()
    {
        // Clears both flags so the next running frame arms a new wait for another gift.
        isCountGiftFall = false;
        isFalling = false;
    }

    public void UpdateDate()
    {
        // On the very first run the key is absent and reads 0; forcing lastOpenedDays to 1 runs
        // the reset below, which saves today.
        if(PlayerPrefs.GetInt("IsFirstGetGiftNoel") == 0)
        {
            PlayerPrefs.SetInt("IsFirstGetGiftNoel", 1);
            lastOpenedDays = 1;
        }
        else
        {
            // The date is written and parsed with the invariant culture, so it reads back the same
            // under any locale; a missing key defaults to today, which gives 0 days.
            DateTime last_d = DateTime.Parse(PlayerPrefs.GetString("LastOpenDayNoel", DateTime.Now.Date.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
            DateTime cur_d = DateTime.Now.Date;
            TimeSpan day_d = cur_d - last_d;

            // Both sides are midnights, so Days counts calendar days: a last open yesterday at
            // 23:59 and a check today at 00:01 give 1. A clock set back gives a negative count and
            // no reset.
            lastOpenedDays = day_d.Days;
        }

        // Resets all daily claim counts and the in-game first-drop flag, shows the labels of a box
        // locked the day before, then saves today as the last open day.
        if (lastOpenedDays >= 1)
        {
            PlayerPrefs.SetInt("CountGiftNoel1", 0);
            PlayerPrefs.SetInt("CountGiftNoel2", 0);
            PlayerPrefs.SetInt("CountGiftNoel3", 0);
            PlayerPrefs.SetInt("CountGiftNoelIngame", 0);
            timeGiftTxt1.transform.parent.gameObject.SetActive(true);
            giftTxt1.transform.parent.gameObject.SetActive(true);
            timeGiftTxt2.transform.parent.gameObject.SetActive(true);
            giftTxt2.transform.parent.gameObject.SetActive(true);
            timeGiftTxt3.transform.parent.gameObject.SetActive(true);
            giftTxt3.transform.parent.gameObject.SetActive(true);
            // The date is saved only on a reset, so it holds the day of the last reset.
            PlayerPrefs.SetString("LastOpenDayNoel", DateTime.Now.Date.ToString(CultureInfo.InvariantCulture));
        }
    }

    public void SetTimeGiftText1()
    {
        // A locked box returns before its timer ticks; its animation is set to idle once, and only
        // if a state animation had been started.
        if(PlayerPrefs.GetInt("CountGiftNoel1") >= 5)
        {
            giftAnim1.raycastTarget = false;
            timeGiftTxt1.transform.parent.gameObject.SetActive(false);
            giftTxt1.transform.parent.gameObject.SetActive(false);
            if (isRunGiftAnim1 == true)
            {
                giftAnim1.AnimationState.SetAnimation(0, "idle", true);
                isRunGiftAnim1 = false;
            }
            return;
        }

        if (!isGiftCollected1)
        {
            // Elapsed time lives in PlayerPrefs, so it survives restarts; it grows by each frame's
            // time.
            PlayerPrefs.SetFloat("TimeGift1", PlayerPrefs.GetFloat("TimeGift1") + Time.deltaTime);
            // Text and button state update only while the main panel is active; the timer above
            // keeps growing while the panel is hidden.
            if (UIManager.instance.mainPanel.activeSelf == true)
            {
                // Seconds left, with elapsed time rounded up: with timeGift1 at 5 and 12.3 s
                // stored, 300 - 13 = 287, shown as "04 47".
                timeGiftCur1 = (timeGift1 * 60 - (int)Mathf.Ceil(PlayerPrefs.GetFloat("TimeGift1")));
                giftTxt1.text = "+" + giftNoel1;
                if (timeGiftCur1 <= 0)
                {
                    // Coming from Idle, the flag is cleared so that SetGiftBtnNoel starts the open
                    // animation once.
                    if (stateGift1 == StateGift.Idle)
                    {
                        isRunGiftAnim1 = false;
                    }
                    SetGiftBtnNoel(true, 1);
                    timeGiftTxt1.text = "00 00";
                }
                else
                {
                    // Coming from Open after a claim has reset the timer, clearing the flag lets
                    // SetGiftBtnNoel switch back to idle once.
                    if(stateGift1 == StateGift.Open)
                    {
                        isRunGiftAnim1 = false;
                    }
                    SetGiftBtnNoel(false, 1);

                    // Minutes and seconds are each padded to two digits when under 10; minutes of
                    // 100 or more print all their digits.
                    int m = timeGiftCur1 / 60;
                    int s = timeGiftCur1 % 60;

                    if (m < 10)
                    {
                        if (s < 10)
                            timeGiftTxt1.text = "0" + m + " " + "0" + s;
                        else
                            timeGiftTxt1.text = "0" + m + " " + s;
                    }
                    else
                    {
                        if (s < 10)
                            timeGiftTxt1.text = m + " " + "0" + s;
                        else
                            timeGiftTxt1.text = m + " " + s;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same flow as SetTimeGiftText1 for box 2, using its own keys TimeGift2 and CountGiftNoel2.
    /// </summary>
    public void SetTimeGiftText2()
    {
        if (PlayerPrefs.GetInt("CountGiftNoel2") >= 5)
        {
            giftAnim2.raycastTarget = false;
            timeGiftTxt2.transform.parent.gameObject.SetActive(false);
            giftTxt2.transform.parent.gameObject.SetActive(false);
            if (isRunGiftAnim2 == true)
            {
                giftAnim2.AnimationState.SetAnimation(0, "idle", true);
                isRunGiftAnim2 = false;
            }
            return;
        }

        if (!isGiftCollected2)
        {
            PlayerPrefs.SetFloat("TimeGift2", PlayerPrefs.GetFloat("TimeGift2") + Time.deltaTime);
            if (UIManager.instance.mainPanel.activeSelf == true)
            {
                timeGiftCur2 = (timeGift2 * 60 - (int)Mathf.Ceil(PlayerPrefs.GetFloat("TimeGift2")));
                giftTxt2.text = "+" + giftNoel2;
                if (timeGiftCur2 <= 0)
                {
                    if (stateGift2 == StateGift.Idle)
                    {
                        isRunGiftAnim2 = false;
                    }
                    SetGiftBtnNoel(true, 2);
                    timeGiftTxt2.text = "00 00";
                }
                else
                {
                    if (stateGift2 == StateGift.Open)
                    {
                        isRunGiftAnim2 = false;
                    }
                    SetGiftBtnNoel(false, 2);

                    int m = timeGiftCur2 / 60;
                    int s = timeGiftCur2 % 60;

                    if (m < 10)
                    {
                        if (s < 10)
                            timeGiftTxt2.text = "0" + m + " " + "0" + s;
                        else
                            timeGiftTxt2.text = "0" + m + " " + s;
                    }
                    else
                    {
                        if (s < 10)
                            timeGiftTxt2.text = m + " " + "0" + s;
                        else
                            timeGiftTxt2.text = m + " " + s;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same flow as SetTimeGiftText1 for box 3, using its own keys TimeGift3 and CountGiftNoel3.
    /// </summary>
    public void SetTimeGiftText3()
    {
        if (PlayerPrefs.GetInt("CountGiftNoel3") >= 5)
        {
            giftAnim3.raycastTarget = false;
            timeGiftTxt3.transform.parent.gameObject.SetActive(false);
            giftTxt3.transform.parent.gameObject.SetActive(false);
            if (isRunGiftAnim3 == true)
            {
                giftAnim3.AnimationState.SetAnimation(0, "idle", true);
                isRunGiftAnim3 = false;
            }
            return;
        }

        if (!isGiftCollected3)
        {
            PlayerPrefs.SetFloat("TimeGift3", PlayerPrefs.GetFloat("TimeGift3") + Time.deltaTime);
            if (UIManager.instance.mainPanel.activeSelf == true)
            {
                timeGiftCur3 = (timeGift3 * 60 - (int)Mathf.Ceil(PlayerPrefs.GetFloat("TimeGift3")));
                giftTxt3.text = "+" + giftNoel3;
                if (timeGiftCur3 <= 0)
                {
                    if (stateGift3 == StateGift.Idle)
                    {
                        isRunGiftAnim3 = false;
                    }
                    SetGiftBtnNoel(true, 3);
                    timeGiftTxt3.text = "00 00";
                }
                else
                {
                    if (stateGift3 == StateGift.Open)
                    {
                        isRunGiftAnim3 = false;
                    }
                    SetGiftBtnNoel(false, 3);

                    int m = timeGiftCur3 / 60;
                    int s = timeGiftCur3 % 60;

                    if (m < 10)
                    {
                        if (s < 10)
                            timeGiftTxt3.text = "0" + m + " " + "0" + s;
                        else
                            timeGiftTxt3.text = "0" + m + " " + s;
                    }
                    else
                    {
                        if (s < 10)
                            timeGiftTxt3.text = m + " " + "0" + s;
                        else
                            timeGiftTxt3.text = m + " " + s;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Makes box gift (1 to 3) tappable and Open when isActive, or not tappable and Idle otherwise;
    /// any other number changes nothing. The animation is set only when that box's flag is clear,
    /// and the flag is then set, so repeated calls each frame leave the running loop alone.
    /// </summary>
    public void SetGiftBtnNoel(bool isActive, int gift)
    {
        if (isActive)
        {
            switch (gift)
            {
                case 1:
                    giftAnim1.raycastTarget = true;
                    stateGift1 = StateGift.Open;
                    if (isRunGiftAnim1 == false)
                    {
                        giftAnim1.AnimationState.SetAnimation(0, "in-time", true);
                        isRunGiftAnim1 = true;
                    }
                    break;

                case 2:
                    giftAnim2.raycastTarget = true;
                    stateGift2 = StateGift.Open;
                    if (isRunGiftAnim2 == false)
                    {
                        giftAnim2.AnimationState.SetAnimation(0, "in_time", true);
                        isRunGiftAnim2 = true;
                    }
                    break;

                case 3:
                    giftAnim3.raycastTarget = true;
                    stateGift3 = StateGift.Open;
                    if (isRunGiftAnim3 == false)
                    {
                        giftAnim3.AnimationState.SetAnimation(0, "in-time", true);
                        isRunGiftAnim3 = true;
                    }
                    break;
            }

        }
        else
        {
            switch (gift)
            {
                case 1:
                    giftAnim1.raycastTarget = false;
                    stateGift1 = StateGift.Idle;
                    if (isRunGiftAnim1 == false)
                    {
                        giftAnim1.AnimationState.SetAnimation(0, "idle", true);
                        isRunGiftAnim1 = true;
                    }
                    break;

                case 2:
                    giftAnim2.raycastTarget = false;
                    stateGift2 = StateGift.Idle;
                    if (isRunGiftAnim2 == false)
                    {
                        giftAnim2.AnimationState.SetAnimation(0, "idle", true);
                        isRunGiftAnim2 = true;
                    }
                    break;

                case 3:
                    giftAnim3.raycastTarget = false;
                    stateGift3 = StateGift.Idle;
                    if (isRunGiftAnim3 == false)
                    {
                        giftAnim3.AnimationState.SetAnimation(0, "idle", true);
                        isRunGiftAnim3 = true;
                    }
                    break;
            }
        }
    }


    public void PressedGiftBtnNoel(int gift)
    {
        // Checked first on claim so a claim after midnight resets the day's counts and then counts
        // on the new day.
        UpdateDate();
        // This value is used only for a gift number outside 1 to 3, where no count changes but the
        // effect still shows +35.
        int giftCount = 35;
        switch (gift)
        {
            case 1:
                // The amount shown is the one rolled earlier; the new roll below is for the next
                // claim.
                giftCount = giftNoel1;
                PlayerPrefs.SetInt("CountGiftNoel1", PlayerPrefs.GetInt("CountGiftNoel1") + 1);
                // The fifth claim of the day locks the box at once, without waiting for the next
                // SetTimeGiftText1 frame.
                if(PlayerPrefs.GetInt("CountGiftNoel1") >= 5)
                {
                    giftAnim1.raycastTarget = false;
                    timeGiftTxt1.transform.parent.gameObject.SetActive(false);
                    giftTxt1.transform.parent.gameObject.SetActive(false);
                    giftAnim1.AnimationState.SetAnimation(0, "idle", true);
                }
                // Resetting the stored timer starts the next cooldown; on the next frame time is
                // left while the state is Open, so the box switches back to idle.
                PlayerPrefs.SetFloat("TimeGift1", 0);
                giftNoel1 = UnityEngine.Random.Range(35, 50) * 1;
                PlayerPrefs.SetInt("GiftNoel1", giftNoel1);

                break;

            case 2:
                giftCount = giftNoel2;
                PlayerPrefs.SetInt("CountGiftNoel2", PlayerPrefs.GetInt("CountGiftNoel2") + 1);
                if (PlayerPrefs.GetInt("CountGiftNoel2") >= 5)
                {
                    giftAnim2.raycastTarget = false;
                    timeGiftTxt2.transform.parent.gameObject.SetActive(false);
                    giftTxt2.transform.parent.gameObject.SetActive(false);
                    giftAnim2.AnimationState.SetAnimation(0, "idle", true);
                }
                PlayerPrefs.SetFloat("TimeGift2", 0f);
                giftNoel2 = UnityEngine.Random.Range(50, 100) * 1;
                PlayerPrefs.SetInt("GiftNoel2", giftNoel2);

                break;

            case 3:
                giftCount = giftNoel3;
                PlayerPrefs.SetInt("CountGiftNoel3", PlayerPrefs.GetInt("CountGiftNoel3") + 1);
                if (PlayerPrefs.GetInt("CountGiftNoel3") >= 5)
                {
                    giftAnim3.raycastTarget = false;
                    timeGiftTxt3.transform.parent.gameObject.SetActive(false);
                    giftTxt3.transform.parent.gameObject.SetActive(false);
                    giftAnim3.AnimationState.SetAnimation(0, "idle", true);
                }
                giftNoel3 = UnityEngine.Random.Range(125, 200) * 1;
                PlayerPrefs.SetInt("GiftNoel3", giftNoel3);
                PlayerPrefs.SetFloat("TimeGift3", 0);

                break;
        }

        // The sound goes through SetAudioOther, which plays only when the music setting is not 0.
        UIManager.instance.goldAddEffectGoldGift.text = "+" + giftCount;
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
        UIManager.instance.EffectGoldGiftPanel.SetActive(true);
        UIManager.instance.effectGoldGoldGift.Play();
    }


}
