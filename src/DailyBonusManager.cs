/*
 * Runs two reward schedules whose state lives in PlayerPrefs: a five-step login gift and a
 * seven-day mission board that builds toward a score-based grand reward. The login gift starts
 * from OnStart. It compares today's date with a stored one, advances a day counter and shows the
 * gift panel; when the player presses GetGiftDaily, the reward goes to UIManager and the home
 * screen follows after a delay. Start advances the mission schedule once per calendar day and
 * resets the daily counters. Each day has six missions whose statuses sit in an int array under a
 * per-day key: 0 for not done, 1 for done and claimable, 2 for claimed. The panel loaders turn
 * those arrays and live values from GameController, UIManager and PlayerPrefs counters into labels
 * and buttons, and PressedGetGoldMission relies on the curMissionDay set by whichever loader ran
 * last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Globalization;

/// <summary>
/// Singleton MonoBehaviour whose lasting state is almost all in PlayerPrefs; its few plain fields
/// carry what one panel view has shown over to a later claim.
/// </summary>
public class DailyBonusManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake; a later instance leaves it pointing at the first one
    /// and is not destroyed here.
    /// </summary>
    public static DailyBonusManager instance;

    [HideInInspector]
    public int lastOpenedDays;
    public GameObject dailyBonusPanel;
    public Color defaultColor;
    public Color selectedColor;
    /// <summary>
    /// Five gift slots tinted by UpdateDateData, which indexes entries 0 to 4, so this array and
    /// check need at least five entries.
    /// </summary>
    public Image[] gift;
    /// <summary>
    /// Check marks paired with gift by index; a slot's mark shows for the current day and every
    /// earlier one.
    /// </summary>
    public Image[] check;
    public GameObject bowDailyBonus;
    public GameObject coinDailyBonus;
    /// <summary>
    /// Shared between UpdateDateData and GetGiftDaily: first a random bow ID from 1 to 5, then, if
    /// that ID is found in UIManager's locked-bow list, the list index of that bow. When no match
    /// is found it keeps the ID, but the coin bonus is then shown and GetGiftDaily takes the coin
    /// branch instead of reading it.
    /// </summary>
    int rdBowDailyBonus;
    [SerializeField]
    int[] goldBonus;
    /// <summary>
    /// Hidden when the gift check runs and shown again 0.5 seconds after the panel opens, by
    /// EndDailyBonus.
    /// </summary>
    public GameObject okBtn;

    [Header("DailyMission")]
    public ScriptableObjectMission scriptableObjectMission;
    public GameObject dailyMissionPanel;
    public GameObject iconDailyMission;
    public Image progressDay;
    public GameObject haveGiftMission;
    public GameObject notHaveGiftMission; 
    public GameObject infoGiftCompleteMission;
    public Color lockGift;
    public Color unlockGift;
    /// <summary>
    /// Per-slot objects indexed like the six mission statuses: lockMission shows for status 0, and
    /// unLockMission for status 1 or 2.
    /// </summary>
    public GameObject[] lockMission;
    public GameObject[] unLockMission;
    /// <summary>
    /// One overlay per mission day; UpdateDateDataDailyMission hides only the entry for the current
    /// day, so seven entries are needed.
    /// </summary>
    public GameObject[] notDay;
    /// <summary>
    /// Claim buttons per mission slot; raycastTarget is turned on only for status 1, which is what
    /// lets PressedGetGoldMission fire for that slot.
    /// </summary>
    public Image[] btnGetGiftMission;
    /// <summary>
    /// Mission text per slot, built from the localized string picked by the Language pref plus, on
    /// the current day, a colored progress suffix such as (3/5).
    /// </summary>
    public Text[] contentMission;
    public Text[] contentGoldMission;
    public Image progressReward;
    public Text progressRewardTxt;
    public Image rewardBtn;
    [HideInInspector]
    public int lastOpenedDaysMission;

    /// <summary>
    /// Total score of claimed missions. LoadScoreReward sets it from the saved arrays and
    /// PressedGetGoldMission adds to it, so the panel has to be loaded before any claim.
    /// </summary>
    int curScoreReward;
    /// <summary>
    /// Zero-based index of the day last drawn in the mission panel; PressedGetGoldMission writes
    /// its claim into this day's array, so it must match the day on screen.
    /// </summary>
    int curMissionDay;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // Only the mission schedule advances by itself; the login gift runs when OnStart is
        // called.
        UpdateDateDataDailyMission();
    }

    /// <summary>
    /// The check runs as a coroutine on this object, so it stops if the object is deactivated
    /// before the wait ends.
    /// </summary>
    public void OnStart()
    {
        StartCoroutine(OnStartDaily());
    }

    public IEnumerator OnStartDaily()
    {
        yield return new WaitForSeconds(0.5f);

        // The stored Day counts login gifts already given; at 5 or more the whole step is skipped.
        if (PlayerPrefs.GetInt("Day") < 5)
        {
            UpdateDateData();
            // Runs after UpdateDateData has started EndDailyBonus, so the OK button is hidden now
            // and turned back on 0.5 seconds later; on the branches that skip the panel it stays
            // hidden.
            okBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Decides whether a new login gift is due and either fills the gift panel or moves straight on
    /// to the black-list or home screen. It writes Day and LastOpenDay as soon as the panel opens,
    /// before the player claims, so reopening the game on the same day gives a gap of 0 and no
    /// second gift.
    /// </summary>
    public void UpdateDateData()
    {
        // On the first run no date is stored yet, so the gift is made due by treating the gap as
        // one day.
        if (PlayerPrefs.GetInt("IsFirstGetGift") == 0)
        {
            PlayerPrefs.SetInt("IsFirstGetGift", 1);
            lastOpenedDays = 1;
        }
        else
        {
            // The date is stored and read back in the invariant culture, so a change of the
            // device's language or region between sessions still reads it. If the key is missing,
            // the default is today, which gives a difference of 0 days.
            DateTime dateLast = DateTime.Parse(PlayerPrefs.GetString("LastOpenDay", DateTime.Now.Date.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
            DateTime curTime = DateTime.Now.Date;

            TimeSpan timeSpan = curTime - dateLast;
            // TimeSpan.Days between two midnight dates is the number of calendar days, for example
            // 2 for dates two days apart; a clock set back gives a negative value and no gift.
            lastOpenedDays = timeSpan.Days;
        }

        // Any positive gap opens the panel; a gap of 0 or less goes straight on to the next
        // screen.
        if (lastOpenedDays >= 1)
        {
            // Removes the bow model left from an earlier gift, so only the newly spawned one sits
            // under bowDailyBonus; only the first child is removed.
            if (bowDailyBonus.transform.childCount > 0)
            {
                Destroy(bowDailyBonus.transform.GetChild(0).gameObject);
            }

            // Random.Range with int arguments excludes the upper bound, so the ID is 1, 2, 3, 4 or
            // 5.
            rdBowDailyBonus = UnityEngine.Random.Range(1, 6);
            // count ends equal to the locked-bow count only when no locked bow has the drawn ID; a
            // match leaves the loop early with a smaller count.
            int count = 0;
            for (int i = 0; i < UIManager.instance.bowlockeds.Count; i++)
            {
                if (rdBowDailyBonus == UIManager.instance.bowlockeds[i].ID)
                {
                    // From here rdBowDailyBonus is an index into bowlockeds, not an ID, and
                    // GetGiftDaily reads it that way.
                    rdBowDailyBonus = i;
                    break;
                }
                else
                {
                    count++;
                }
            }

            // No locked bow carries the drawn ID, which also covers an empty list, so the coin
            // bonus is shown instead of a bow. If the list holds IDs 7 and 9 and 3 is drawn, count
            // reaches 2, equals the list size, and the coin is shown.
            if (UIManager.instance.bowlockeds.Count == count)
            {
                coinDailyBonus.SetActive(true);
                bowDailyBonus.SetActive(false);
            }
            else
            {
                coinDailyBonus.SetActive(false);
                bowDailyBonus.SetActive(true);
                // Spawns the chosen bow's character prefab as a child of the bow slot for display.
                Instantiate(UIManager.instance.bowlockeds[rdBowDailyBonus].character, bowDailyBonus.transform);
            }

            dailyBonusPanel.SetActive(true);

            // Day now counts this gift too, and LastOpenDay becomes today, before the player has
            // claimed anything.
            PlayerPrefs.SetInt("Day", PlayerPrefs.GetInt("Day") + 1);
            PlayerPrefs.SetString("LastOpenDay", DateTime.Now.Date.ToString(CultureInfo.InvariantCulture));

            // Tints the five slots from the new Day. With Day 3, slots 0 and 1 get the default
            // color and a check, slot 2 gets selectedColor and a check, and slots 3 and 4 get the
            // default color with no check.
            for (int i = 0; i < 5; i++)
            {
                if (i < PlayerPrefs.GetInt("Day") - 1)
                {
                    gift[i].color = defaultColor;
                    check[i].gameObject.SetActive(true);
                }
                else if (i == PlayerPrefs.GetInt("Day") - 1)
                {
                    check[i].gameObject.SetActive(true);
                    gift[i].color = selectedColor;
                }
                else
                {
                    check[i].gameObject.SetActive(false);
                    gift[i].color = defaultColor;
                }
            }

            StartCoroutine(EndDailyBonus());
        }
        else if (GameController.instance.level > GameController.instance.endLv)
        {
            // With no gift due, a level past endLv opens the black-list panel; otherwise the
            // outfit list is refreshed and home is shown. This is the same choice
            // CompleteDailyBonus makes after a claim.
            UIManager.instance.OnCompleteBlackListPanel(true);
        }
        else
        {
            UIManager.instance.UpdateListOutfitUnlockeds();
            UIManager.instance.OnHome();
        }
    }

    /// <summary>
    /// Started only from UpdateDateData, and only when a gift is due.
    /// </summary>
    public IEnumerator EndDailyBonus()
    {
        yield return new WaitForSeconds(0.5f);
        okBtn.SetActive(true);
    }

    /// <summary>
    /// Handles the claim from the gift panel and picks the reward from the Day value that
    /// UpdateDateData has already advanced. Day values below 5 pay from goldBonus. On Day 5 the
    /// coin branch pays a fixed 200, or the bow branch gives the bow chosen earlier. VIP players
    /// see double gold. The gold branches only set the label and start UIManager's gold effect
    /// here. Either way the panel closes and the next screen follows after 2.25 seconds.
    /// </summary>
    public void GetGiftDaily()
    {
        if (PlayerPrefs.GetInt("Day") < 5)
        {
            if (GameController.instance.isVipAccess == 0)
            {
                // Day is at least 1 after UpdateDateData, so Day - 1 runs from 0 to 3; with Day 2
                // the label reads goldBonus[1].
                UIManager.instance.goldAddEffectGoldGift.text = "+" + goldBonus[PlayerPrefs.GetInt("Day") - 1];
            }
            else
            {
                // Any isVipAccess value other than 0 doubles the amount: a goldBonus entry of 50
                // would read +100.
                UIManager.instance.goldAddEffectGoldGift.text = "+" + goldBonus[PlayerPrefs.GetInt("Day") - 1] * 2;
            }
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
            UIManager.instance.EffectGoldGiftPanel.SetActive(true);
            UIManager.instance.effectGoldGoldGift.Play();
        }
        else if(coinDailyBonus.activeSelf)
        {
            if (GameController.instance.isVipAccess == 0)
            {
                // Fixed coin amount, shown as +200, or +400 for VIP.
                UIManager.instance.goldAddEffectGoldGift.text = "+" + 200;
            }
            else
            {
                UIManager.instance.goldAddEffectGoldGift.text 
                    = "+" + 200 * 2;
            }
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
            UIManager.instance.EffectGoldGiftPanel.SetActive(true);
            UIManager.instance.effectGoldGoldGift.Play();
        }
        else
        {
            // rdBowDailyBonus is the bowlockeds index found in UpdateDateData, so this relies on a
            // call of that method in which a match was found.
            UIManager.instance.GetBowUnlockBowStorePanel(UIManager.instance.bowlockeds[rdBowDailyBonus]);
        }
        // The panel closes at once, while the next screen waits for CompleteDailyBonus.
        dailyBonusPanel.SetActive(false);
        StartCoroutine(CompleteDailyBonus());
    }

    /// <summary>
    /// Shares its branch with the no-gift path of UpdateDateData, so both routes end on the same
    /// screen.
    /// </summary>
    public IEnumerator CompleteDailyBonus()
    {
        yield return new WaitForSeconds(2.25f);

        if (GameController.instance.level > GameController.instance.endLv)
        {
            UIManager.instance.OnCompleteBlackListPanel(true);
        }
        else
        {
            UIManager.instance.UpdateListOutfitUnlockeds();
            UIManager.instance.OnHome();
        }
    }


    /// <summary>
    /// Advances the seven-day mission schedule and decides what the home screen shows. On the first
    /// run it creates empty status arrays for Day1 to Day7 and starts DayMission at 1. Later runs
    /// add 1 to DayMission when at least one calendar day has passed, however many passed, so a
    /// three-day gap still moves it by one.
    /// </summary>
    public void UpdateDateDataDailyMission()
    {
        if (PlayerPrefs.GetInt("IsFirstMission") == 0)
        {
            PlayerPrefs.SetInt("DayMission", 0);
      
            // Six zero statuses, one per mission slot, so every mission on every day starts at
            // status 0.
            int[] arrMissionStatus = new int[6];
            PlayerPrefsX.SetIntArray("Day1", arrMissionStatus);
            PlayerPrefsX.SetIntArray("Day2", arrMissionStatus);
            PlayerPrefsX.SetIntArray("Day3", arrMissionStatus);
            PlayerPrefsX.SetIntArray("Day4", arrMissionStatus);
            PlayerPrefsX.SetIntArray("Day5", arrMissionStatus);
            PlayerPrefsX.SetIntArray("Day6", arrMissionStatus);
            PlayerPrefsX.SetIntArray("Day7", arrMissionStatus);
           
            PlayerPrefs.SetInt("IsFirstMission", 1);
            // Treats the first run as a new day, so the block below moves DayMission from 0 to 1
            // and clears the counters.
            lastOpenedDaysMission = 1;
        }
        else
        {
            // Uses the same date round trip as the login gift, but under its own key, so the two
            // schedules advance separately.
            DateTime dateLast = DateTime.Parse(PlayerPrefs.GetString("LastOpenDayMission", DateTime.Now.Date.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
            DateTime curTime = DateTime.Now.Date;

            TimeSpan timeSpan = curTime - dateLast;
            lastOpenedDaysMission = timeSpan.Days;
        }
        int curDayMission = PlayerPrefs.GetInt("DayMission");

        if (lastOpenedDaysMission >= 1)
        {

            // One step per new calendar day, whatever the size of the gap; LastOpenDayMission
            // moves to today, so a second launch on the same day changes nothing.
            curDayMission++;
            PlayerPrefs.SetInt("DayMission", curDayMission);
            PlayerPrefs.SetString("LastOpenDayMission", DateTime.Now.Date.ToString(CultureInfo.InvariantCulture));
        }




        // Days 1 to 7 keep the board open, and so does any later day while CanReward is 1 and
        // IsRewarded is 0; otherwise the else branch only checks for unclaimed missions.
        if (curDayMission <= 7
            || (PlayerPrefs.GetInt("CanReward") == 1 && PlayerPrefs.GetInt("IsRewarded") == 0))
        {
            // Only the current day's overlay is hidden. With DayMission 3, entry 2 is hidden and
            // the other six are shown; past day 7 every entry is shown.
            for (int j = 0; j < 7; j++)
            {
                if (j == curDayMission - 1)
                {
                    notDay[j].SetActive(false);
                }
                else
                {
                    notDay[j].SetActive(true);
                }
            }

            // Tested again so the counters are cleared only when the day has actually advanced,
            // not on every launch.
            if (lastOpenedDaysMission >= 1)
            {
                // The six per-day progress counters start over on each new mission day, so
                // progress made within a day survives restarts on that day but not the change of
                // day.
                PlayerPrefs.SetInt("PlayMode2PlayerNTime", 0);
                PlayerPrefs.SetInt("PlayModeCampainNTime", 0);
                PlayerPrefs.SetInt("ShareGameNTime", 0);
                PlayerPrefs.SetInt("UseNHeal", 0);
                PlayerPrefs.SetInt("UseNShield", 0);
                PlayerPrefs.SetInt("WinAbsoluteNTime", 0);
            }

            
        }
        else
        {
            // Past the schedule, looks on all seven days for any status 1, a mission that is done
            // but not claimed.
            bool isMission = false;
            for (int i = 0; i < 7; i++)
            {
                int[] missionIndex = new int[6];
                // Same mapping as in the loaders: i from 0 to 6 reads Day1 to Day7.
                switch (i)
                {
                    case 0:
                        missionIndex = PlayerPrefsX.GetIntArray("Day1");
                        break;
                    case 1:
                        missionIndex = PlayerPrefsX.GetIntArray("Day2");
                        break;
                    case 2:
                        missionIndex = PlayerPrefsX.GetIntArray("Day3");
                        break;
                    case 3:
                        missionIndex = PlayerPrefsX.GetIntArray("Day4");
                        break;
                    case 4:
                        missionIndex = PlayerPrefsX.GetIntArray("Day5");
                        break;
                    case 5:
                        missionIndex = PlayerPrefsX.GetIntArray("Day6");
                        break;
                    default:
                        missionIndex = PlayerPrefsX.GetIntArray("Day7");
                        break;
                }
               
                // Status 2 does not count, since a claimed mission leaves nothing to collect.
                for (int j = 0; j < missionIndex.Length; j++)
                {
                   
                    if (missionIndex[j] == 1)
                    {
                        isMission = true;
                        break;
                    }
                }

                if (isMission)
                {
                    break;
                }
            }

            // With nothing left to claim the mission icon is hidden; this method never turns it
            // back on.
            if (!isMission)
            {
                iconDailyMission.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Opens the mission panel. LoadScoreReward runs first so curScoreReward holds the total before
    /// any claim, and the loader that follows sets curMissionDay for PressedGetGoldMission.
    /// </summary>
    public void PressedBtnMissionMainPanel()
    {
        dailyMissionPanel.SetActive(true);
        LoadScoreReward();
        // During the schedule the current day is checked and saved through LoadDataMissionCurDay;
        // after day 7 the panel shows day 1 through LoadDataMission without checking progress
        // again.
        if (PlayerPrefs.GetInt("DayMission") <= 7)
        {
            LoadDataMissionCurDay(PlayerPrefs.GetInt("DayMission") - 1);
        }
        else
            LoadDataMission(0);
    }
    public void PressedBackBtnDailyMissionPanel()
    {
        dailyMissionPanel.SetActive(false);
    }

    /// <summary>
    /// Holding the grand-reward icon shows its info popup, and releasing it hides the popup again.
    /// </summary>
    public void OnPointerDownGiftMission7Day()
    {
        infoGiftCompleteMission.SetActive(true);
    }

    public void OnPointerUpGiftMission7Day()
    {
        infoGiftCompleteMission.SetActive(false);
    }

    /// <summary>
    /// Claims slot mission of day curMissionDay. It stores status 2, adds the mission's score to
    /// the running total and animates the bar, sets the gold label, starts the gold effect, then
    /// refreshes the outfit list and goes home. It relies on the loader having enabled this button
    /// because the slot's status was 1.
    /// </summary>
    public void PressedGetGoldMission(int mission)
    {
        // The button locks first, so it looks claimed at once.
        btnGetGiftMission[mission].raycastTarget = false;
        btnGetGiftMission[mission].color = lockGift;
        int[] missionIndex = new int[6];
        // Reads that day's stored array, sets the slot to 2 and writes the array back; the other
        // slots keep their stored values.
        switch (curMissionDay)
        {
            case 0:
                missionIndex = PlayerPrefsX.GetIntArray("Day1");
                missionIndex[mission] = 2;
                PlayerPrefsX.SetIntArray("Day1", missionIndex);
                break;
            case 1:
                missionIndex = PlayerPrefsX.GetIntArray("Day2");
                missionIndex[mission] = 2;
                PlayerPrefsX.SetIntArray("Day2", missionIndex);
                break;
            case 2:
                missionIndex = PlayerPrefsX.GetIntArray("Day3");
                missionIndex[mission] = 2;
                PlayerPrefsX.SetIntArray("Day3", missionIndex);
                break;
            case 3:
                missionIndex = PlayerPrefsX.GetIntArray("Day4");
                missionIndex[mission] = 2;
                PlayerPrefsX.SetIntArray("Day4", missionIndex);
                break;
            case 4:
                missionIndex = PlayerPrefsX.GetIntArray("Day5");
                missionIndex[mission] = 2;
                PlayerPrefsX.SetIntArray("Day5", missionIndex);
                break;
            case 5:
                missionIndex = PlayerPrefsX.GetIntArray("Day6");
                missionIndex[mission] = 2;
                PlayerPrefsX.SetIntArray("Day6", missionIndex);
                break;
            default:
                missionIndex = PlayerPrefsX.GetIntArray("Day7");
                missionIndex[mission] = 2;
                PlayerPrefsX.SetIntArray("Day7", missionIndex);
                break;
        }

        int prevProgress = curScoreReward;
        // For example, a total of 300 and a mission worth 50 give 350, and the bar then animates
        // from 300 to 350.
        curScoreReward+= scriptableObjectMission.dataMissions[curMissionDay].mission[mission].score;

        StartCoroutine(SetAnimProgressReward(curScoreReward, prevProgress));

        // Only the label and the effect are handled here, and no VIP doubling is applied, unlike
        // in GetGiftDaily.
        UIManager.instance.goldAddEffectGoldGift.text = "+" + scriptableObjectMission.dataMissions[curMissionDay].mission[mission].gold;
        UIManager.instance.EffectGoldGiftPanel.SetActive(true);
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
        UIManager.instance.effectGoldGoldGift.Play();

        // Home is requested right after the claim, while the progress coroutine keeps running on
        // this object.
        UIManager.instance.UpdateListOutfitUnlockeds();
        UIManager.instance.OnHome();
    }

    /// <summary>
    /// Fills the mission panel for a zero-based day without testing progress or saving anything. A
    /// day other than the current one shows plain mission text and buttons from the stored
    /// statuses; the current day also gets the colored progress suffix built from live values.
    /// </summary>
    public void LoadDataMission(int day)
    {
        // Recorded so that a claim made from this view writes into this day's array.
        curMissionDay = day;
        int[] missionIndex = new int[6];

        // Index 0 to 5 maps to Day1 to Day6, and any other value, including 6, falls to Day7.
        switch (day)
        {
            case 0:
                missionIndex = PlayerPrefsX.GetIntArray("Day1");
                break;
            case 1:
                missionIndex = PlayerPrefsX.GetIntArray("Day2");
                break;
            case 2:
                missionIndex = PlayerPrefsX.GetIntArray("Day3");
                break;
            case 3:
                missionIndex = PlayerPrefsX.GetIntArray("Day4");
                break;
            case 4:
                missionIndex = PlayerPrefsX.GetIntArray("Day5");
                break;
            case 5:
                missionIndex = PlayerPrefsX.GetIntArray("Day6");
                break;
            default:
                missionIndex = PlayerPrefsX.GetIntArray("Day7");
                break;
        }

        // DayMission is 1-based and day is 0-based, so day 2 is the current one when DayMission is
        // 3.
        if (day != PlayerPrefs.GetInt("DayMission") - 1)
        {
            // The loop runs over the stored array's length and indexes the text, button and lock
            // arrays with the same i, so each needs as many entries as the array holds.
            for (int i = 0; i < missionIndex.Length; i++)
            {
                contentMission[i].text = scriptableObjectMission.dataMissions[day].mission[i].mission[PlayerPrefs.GetInt("Language")];
                contentGoldMission[i].text = "" + scriptableObjectMission.dataMissions[day].mission[i].gold;
                // Status 0 locks the button and shows the lock, 1 enables it, and 2 locks it again
                // while keeping the unlocked look; any other value leaves the slot as it was.
                switch (missionIndex[i])
                {
                    case 0:
                        btnGetGiftMission[i].raycastTarget = false;
                        btnGetGiftMission[i].color = lockGift;
                        lockMission[i].SetActive(true);
                        unLockMission[i].SetActive(false);
                        break;
                    case 1:
                        btnGetGiftMission[i].raycastTarget = true;
                        btnGetGiftMission[i].color = unlockGift;
                        lockMission[i].SetActive(false);
                        unLockMission[i].SetActive(true);
                        break;
                    case 2:
                        btnGetGiftMission[i].raycastTarget = false;
                        btnGetGiftMission[i].color = lockGift;
                        lockMission[i].SetActive(false);
                        unLockMission[i].SetActive(true);
                        break;
                }
            }
        }
        else
        {
            // Current-day view: the same status mapping plus progress text, but unlike
            // LoadDataMissionCurDay no test here promotes a slot.
            for (int i = 0; i < missionIndex.Length; i++)
            {
                string curInagemission = scriptableObjectMission.dataMissions[day].mission[i].mission[PlayerPrefs.GetInt("Language")];
                
                contentGoldMission[i].text = "" + scriptableObjectMission.dataMissions[day].mission[i].gold;

                // Each mission type appends current/target, green once the slot's status is above
                // 0 and red otherwise; the target is countMission.
                switch (scriptableObjectMission.dataMissions[day].mission[i].dailyMission)
                {
                    // One-off missions show 1/1 or 0/1 from the status alone.
                    case DailyMission.BuyVipPack:
                        if (missionIndex[i] > 0)
                        {
                            contentMission[i].text = curInagemission + "<color=green>(1/1)</color>";
                        }
                        else
                        {
                            contentMission[i].text = curInagemission + "<color=red>(0/1)</color>";
                        }
                        break;
                    // Shows GameController.maxGold as the current value.
                    case DailyMission.Earngold:
                        if (missionIndex[i] > 0)
                        {
                            contentMission[i].text = curInagemission + "<color=green>(" + GameController.instance.maxGold
                                + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = curInagemission + "<color=red>(" + GameController.instance.maxGold
                                + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        break;
                    // Counter missions read their PlayerPrefs counter, which
                    // UpdateDateDataDailyMission clears on each new day.
                    case DailyMission.PlayMode2PlayerNTime:
                        int nTime = UnityEngine.PlayerPrefs.GetInt("PlayMode2PlayerNTime");
                        if (missionIndex[i] > 0)
                        {
                            contentMission[i].text = curInagemission + "<color=green>(" + nTime
                                + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = curInagemission + "<color=red>(" + nTime
                                + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        break;
                    case DailyMission.PlayModeCampainNTime:
                        nTime = UnityEngine.PlayerPrefs.GetInt("PlayModeCampainNTime");
                        if (missionIndex[i] > 0)
                        {
                            contentMission[i].text = curInagemission + "<color=green>(" + nTime
                                + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = curInagemission + "<color=red>(" + nTime
                                + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        break;
                    case DailyMission.ReachLevel:
                        if (missionIndex[i] > 0)
                        {
                            contentMission[i].text = curInagemission + "<color=green>(" + GameController.instance.level
                                + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = curInagemission + "<color=red>(" + GameController.instance.level
                                + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        break;
                    case DailyMission.ShareGameNTime:
                        int nTimeShare = UnityEngine.PlayerPrefs.GetInt("ShareGameNTime");
                        if (missionIndex[i] > 0)
                        {
                            contentMission[i].text = curInagemission + "<color=green>(" + nTimeShare + 
                                "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = curInagemission + "<color=red>(" + nTimeShare +
                                "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        break;
                    case DailyMission.UnlockBow:
                        if (missionIndex[i] > 0)
                        {
                            contentMission[i].text = curInagemission + "<color=green>(1/1)</color>";
                        }
                        else
                        {
                            contentMission[i].text = curInagemission + "<color=red>(0/1)</color>";
                        }
                        break;
                    // Here the current value is the size of the unlocked-bow list.
                    case DailyMission.UnlockNBow:
                        int numBow = UIManager.instance.bowUnlockeds.Count;
                        if (missionIndex[i] > 0)
                        {
                            contentMission[i].text = curInagemission + "<color=green>(" + numBow + 
                                "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = curInagemission + "<color=red>(" + numBow +
                                "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        break;
                    case DailyMission.UnlockNOutfit:
                        int numOutfit = UIManager.instance.outfitUnlockeds.Count;
                        if (missionIndex[i] > 0)
                        {
                            contentMission[i].text = curInagemission + "<color=green>(" + numOutfit +
                                "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = curInagemission + "<color=red>(" + numOutfit +
                                "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        break;
                    case DailyMission.UnlockOutfit:
                        if (missionIndex[i] > 0)
                        {
                            contentMission[i].text = curInagemission + "<color=green>(1/1)</color>";
                        }
                        else
                        {
                            contentMission[i].text = curInagemission + "<color=red>(0/1)</color>";
                        }
                        break;
                    case DailyMission.UseNHeal:
                        int numUseNHeal = UnityEngine.PlayerPrefs.GetInt("UseNHeal");
                        if (missionIndex[i] > 0)
                        {
                            contentMission[i].text = curInagemission + "<color=green>(" + numUseNHeal
                                + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = curInagemission + "<color=red>(" + numUseNHeal 
                                + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        break;
                    case DailyMission.UseNShield:
                        int numUseNShield = UnityEngine.PlayerPrefs.GetInt("UseNShield");
                        if (missionIndex[i] > 0)
                        {
                            contentMission[i].text = curInagemission + "<color=green>(" + numUseNShield
                                + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = curInagemission + "<color=red>(" + numUseNShield
                                + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        break;
                    case DailyMission.WinAbsoluteNTime:
                        int numWin = UnityEngine.PlayerPrefs.GetInt("WinAbsoluteNTime");
                        if (missionIndex[i] > 0)
                        {
                            contentMission[i].text = curInagemission + "<color=green>(" + numWin 
                                + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = curInagemission + "<color=red>(" + numWin 
                                + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        break;
                    // While this slot is still 0 it counts slots 0 to 4 with a status above 0; a
                    // slot already above 0 shows 5/5. With three of them done it reads (3/5).
                    case DailyMission.CompleteAllMission:
                        int numComplete = 0;
                        if (missionIndex[i] == 0)
                        {
                            for (int j = 0; j < missionIndex.Length - 1; j++)
                            {
                                if (missionIndex[j] > 0)
                                {
                                    numComplete++;
                                }
                            }
                        }

                        if (missionIndex[i] > 0)
                        {
                            contentMission[i].text = curInagemission + "<color=green>(5/5)</color>";
                        }
                        else
                        {
                            contentMission[i].text = curInagemission + "<color=red>(" + numComplete
                                + "/" + 5 + ")</color>";
                        }
                        break;
                }

                // Same status-to-button mapping as for the other days.
                switch (missionIndex[i])
                {
                    case 0:
                        btnGetGiftMission[i].raycastTarget = false;
                        btnGetGiftMission[i].color = lockGift;
                        lockMission[i].SetActive(true);
                        unLockMission[i].SetActive(false);
                        break;
                    case 1:
                        btnGetGiftMission[i].raycastTarget = true;
                        btnGetGiftMission[i].color = unlockGift;
                        lockMission[i].SetActive(false);
                        unLockMission[i].SetActive(true);
                        break;
                    case 2:
                        btnGetGiftMission[i].raycastTarget = false;
                        btnGetGiftMission[i].color = lockGift;
                        lockMission[i].SetActive(false);
                        unLockMission[i].SetActive(true);
                        break;
                }
            }
        }


       
    }
    /// <summary>
    /// Tests and shows the current mission day. Each slot still at 0 is tested against a live
    /// value, and a pass promotes it to 1 in the working array and sets isComplete. Labels and
    /// buttons are then drawn from the updated status. The array is saved only when something was
    /// promoted, so promotions persist and a later claim reads them.
    /// </summary>
    public void LoadDataMissionCurDay(int day)
    {
        curMissionDay = day;
        int[] missionIndex = new int[6];
        // Set by any promotion in this pass; it is the only trigger for the save below.
        bool isComplete = false;
        switch (day)
        {
            case 0:
                missionIndex = PlayerPrefsX.GetIntArray("Day1");
                break;
            case 1:
                missionIndex = PlayerPrefsX.GetIntArray("Day2");
                break;
            case 2:
                missionIndex = PlayerPrefsX.GetIntArray("Day3");
                break;
            case 3:
                missionIndex = PlayerPrefsX.GetIntArray("Day4");
                break;
            case 4:
                missionIndex = PlayerPrefsX.GetIntArray("Day5");
                break;
            case 5:
                missionIndex = PlayerPrefsX.GetIntArray("Day6");
                break;
            default:
                missionIndex = PlayerPrefsX.GetIntArray("Day7");
                break;
        }

        // Slots are handled in order, so later slots see the promotions made earlier in this loop.
        for (int i = 0; i < missionIndex.Length; i++)
        {
            string curInagemission = scriptableObjectMission.dataMissions[day].mission[i].mission[PlayerPrefs.GetInt("Language")];

            contentGoldMission[i].text = "" + scriptableObjectMission.dataMissions[day].mission[i].gold;

            // countMission is the target for counter missions and an ID to look up for UnlockBow
            // and UnlockOutfit.
            switch (scriptableObjectMission.dataMissions[day].mission[i].dailyMission)
            {
                case DailyMission.BuyVipPack:
                    // VIP status is read from the IsVipAccess pref here.
                    if (missionIndex[i] == 0 && UnityEngine.PlayerPrefs.GetInt("IsVipAccess") == 1)
                    {
                        missionIndex[i] = 1;
                        isComplete = true;
                    }
                    if (missionIndex[i] > 0)
                    {
                        contentMission[i].text = curInagemission + "<color=green>(1/1)</color>";
                    }
                    else
                    {
                        contentMission[i].text = curInagemission + "<color=red>(0/1)</color>";
                    }
                    break;
                case DailyMission.Earngold:
                    // A slot at 1 or 2 is never tested again, so no status drops back to 0 in this
                    // method.
                    if (missionIndex[i] == 0 && GameController.instance.maxGold >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                    {
                        missionIndex[i] = 1;
                        isComplete = true;
                    }
                    if (missionIndex[i] > 0)
                    {
                        contentMission[i].text = curInagemission + "<color=green>(" + GameController.instance.maxGold 
                            + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                    }
                    else
                    {
                        contentMission[i].text = curInagemission + "<color=red>(" + GameController.instance.maxGold 
                            + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                    }
                    break;
                case DailyMission.PlayMode2PlayerNTime:
                    int nTime = UnityEngine.PlayerPrefs.GetInt("PlayMode2PlayerNTime");
                    if (missionIndex[i] == 0 && nTime >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                    {
                        missionIndex[i] = 1;
                        isComplete = true;
                    }
                    if (missionIndex[i] > 0)
                    {
                        contentMission[i].text = curInagemission + "<color=green>(" + nTime
                            + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                    }
                    else
                    {
                        contentMission[i].text = curInagemission + "<color=red>(" + nTime 
                            + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                    }
                    break;
                case DailyMission.PlayModeCampainNTime:
                    nTime = UnityEngine.PlayerPrefs.GetInt("PlayModeCampainNTime");
                    if (missionIndex[i] == 0 && nTime >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                    {
                        missionIndex[i] = 1;
                        isComplete = true;
                    }
                    if (missionIndex[i] > 0)
                    {
                        contentMission[i].text = curInagemission + "<color=green>(" + nTime 
                            + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                    }
                    else
                    {
                        contentMission[i].text = curInagemission + "<color=red>(" + nTime 
                            + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                    }
                    break;
                case DailyMission.ReachLevel:
                    if (missionIndex[i] == 0 && GameController.instance.level >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                    {
                        missionIndex[i] = 1;
                        isComplete = true;
                    }
                    if (missionIndex[i] > 0)
                    {
                        contentMission[i].text = curInagemission + "<color=green>(" + GameController.instance.level
                            + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                    }
                    else
                    {
                        contentMission[i].text = curInagemission + "<color=red>(" + GameController.instance.level 
                            + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                    }
                    break;
                case DailyMission.ShareGameNTime:
                    int nTimeShare = UnityEngine.PlayerPrefs.GetInt("ShareGameNTime");
                    if (missionIndex[i] == 0 && nTimeShare >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                    {
                        missionIndex[i] = 1;
                        isComplete = true;
                    }
                    if (missionIndex[i] > 0)
                    {
                        contentMission[i].text = curInagemission + "<color=green>(" + nTimeShare 
                            + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                    }
                    else
                    {
                        contentMission[i].text = curInagemission + "<color=red>(" + nTimeShare 
                            + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                    }
                    break;
                // Passes when any entry of bowUnlockeds equals countMission; the search stops at
                // the first match.
                case DailyMission.UnlockBow:
                    if (missionIndex[i] == 0)
                    {
                        for (int j = 0; j < UIManager.instance.bowUnlockeds.Count; j++)
                        {
                            if (UIManager.instance.bowUnlockeds[j] == scriptableObjectMission.dataMissions[day].mission[i].countMission)
                            {
                                missionIndex[i] = 1;
                                isComplete = true;
                                break;
                            }
                        }
                    }

                    if (missionIndex[i] > 0)
                    {
                        contentMission[i].text = curInagemission + "<color=green>(1/1)</color>";
                    }
                    else
                    {
                        contentMission[i].text = curInagemission + "<color=red>(0/1)</color>";
                    }
                    break;
                case DailyMission.UnlockNBow:
                    // The bow count here is derived, not read: 30 minus the locked-bow count, plus
                    // 1 for VIP, 1 for IsStarterPack, 2 for IsNoelPack and 1 for IsRewarded. With
                    // 24 locked bows, VIP and the Noel pack, it is 6 + 1 + 2 = 9.
                    int numBow = 30 - UIManager.instance.bowlockeds.Count;

                    if(GameController.instance.isVipAccess == 1)
                    {
                        numBow++;
                    }

                    if (UnityEngine.PlayerPrefs.GetInt("IsStarterPack") == 1)
                    {
                        numBow++;
                    }

                    if (UnityEngine.PlayerPrefs.GetInt("IsNoelPack") == 1)
                    {
                        numBow += 2;
                    }

                    if (UnityEngine.PlayerPrefs.GetInt("IsRewarded") == 1)
                    {
                        numBow++;
                    }

                    // For example, a target of 8 with the derived count of 9 above promotes the
                    // slot.
                    if (missionIndex[i] == 0 && numBow >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                    {
                        missionIndex[i] = 1;
                        isComplete = true;
                    }
                    if (missionIndex[i] > 0)
                    {
                        contentMission[i].text = curInagemission + "<color=green>(" + numBow 
                            + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                    }
                    else
                    {
                        contentMission[i].text = curInagemission + "<color=red>(" + numBow 
                            + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                    }
                    break;
                case DailyMission.UnlockNOutfit:
                    int numOutfit = UIManager.instance.outfitUnlockeds.Count;
                    if (missionIndex[i] == 0 && numOutfit >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                    {
                        missionIndex[i] = 1;
                        isComplete = true;
                    }
                    if (missionIndex[i] > 0)
                    {
                        contentMission[i].text = curInagemission + "<color=green>(" + numOutfit 
                            + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                    }
                    else
                    {
                        contentMission[i].text = curInagemission + "<color=red>(" + numOutfit 
                            + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                    }
                    break;
                case DailyMission.UnlockOutfit:
                    if (missionIndex[i] == 0)
                    {
                        for (int j = 0; j < UIManager.instance.outfitUnlockeds.Count; j++)
                        {
                            if (UIManager.instance.outfitUnlockeds[j] == scriptableObjectMission.dataMissions[day].mission[i].countMission)
                            {
                                missionIndex[i] = 1;
                                isComplete = true;
                                break;
                            }
                        }
                    }

                    if (missionIndex[i] > 0)
                    {
                        contentMission[i].text = curInagemission + "<color=green>(1/1)</color>";
                    }
                    else
                    {
                        contentMission[i].text = curInagemission + "<color=red>(0/1)</color>";
                    }
                    break;
                case DailyMission.UseNHeal:
                    int numUseNHeal = UnityEngine.PlayerPrefs.GetInt("UseNHeal");
                    if (missionIndex[i] == 0 && numUseNHeal >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                    {
                        missionIndex[i] = 1;
                        isComplete = true;
                    }
                    if (missionIndex[i] > 0)
                    {
                        contentMission[i].text = curInagemission + "<color=green>(" + numUseNHeal 
                            + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                    }
                    else
                    {
                        contentMission[i].text = curInagemission + "<color=red>(" + numUseNHeal 
                            + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                    }
                    break;
                case DailyMission.UseNShield:
                    int numUseNShield = UnityEngine.PlayerPrefs.GetInt("UseNShield");
                    if (missionIndex[i] == 0 && numUseNShield >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                    {
                        missionIndex[i] = 1;
                        isComplete = true;
                    }
                    if (missionIndex[i] > 0)
                    {
                        contentMission[i].text = curInagemission + "<color=green>(" + numUseNShield 
                            + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                    }
                    else
                    {
                        contentMission[i].text = curInagemission + "<color=red>(" + numUseNShield 
                            + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                    }
                    break;
                case DailyMission.WinAbsoluteNTime:
                    int numWin = UnityEngine.PlayerPrefs.GetInt("WinAbsoluteNTime");
                    if (missionIndex[i] == 0 && numWin >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                    {
                        missionIndex[i] = 1;
                        isComplete = true;
                    }
                    if (missionIndex[i] > 0)
                    {
                        contentMission[i].text = curInagemission + "<color=green>(" + numWin 
                            + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                    }
                    else
                    {
                        contentMission[i].text = curInagemission + "<color=red>(" + numWin 
                            + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                    }
                    break;
                case DailyMission.CompleteAllMission:
                    int numComplete = 0;
                    if (missionIndex[i] == 0)
                    {
                        // Counts slots 0 to 4 as they stand after the earlier slots of this pass;
                        // when all five are above 0, slot 5 is promoted.
                        for (int j = 0; j < missionIndex.Length - 1; j++)
                        {
                            if (missionIndex[j] > 0)
                            {
                                numComplete++;
                            }
                        }

                        if(numComplete == 5)
                        {
                            missionIndex[5] = 1;
                            isComplete = true;
                        }
                    }

                    if (missionIndex[i] > 0)
                    {
                        contentMission[i].text = curInagemission + "<color=green>(5/5)</color>";
                    }
                    else
                    {
                        contentMission[i].text = curInagemission + "<color=red>(" + numComplete 
                            + "/" + 5 + ")</color>";
                    }
                    break;
            }

            // Drawn from the status after promotion, so a mission passed just now can be claimed
            // at once.
            switch (missionIndex[i])
            {
                case 0:
                    btnGetGiftMission[i].raycastTarget = false;
                    btnGetGiftMission[i].color = lockGift;
                    lockMission[i].SetActive(true);
                    unLockMission[i].SetActive(false);
                    break;
                case 1:
                    btnGetGiftMission[i].raycastTarget = true;
                    btnGetGiftMission[i].color = unlockGift;
                    lockMission[i].SetActive(false);
                    unLockMission[i].SetActive(true);
                    break;
                case 2:
                    btnGetGiftMission[i].raycastTarget = false;
                    btnGetGiftMission[i].color = lockGift;
                    lockMission[i].SetActive(false);
                    unLockMission[i].SetActive(true);
                    break;
            }
        }

        // The whole working array is written back, including slots that were already 1 or 2.
        if (isComplete)
        {
            switch (day)
            {
                case 0:
                    PlayerPrefsX.SetIntArray("Day1", missionIndex);
                    break;
                case 1:
                    PlayerPrefsX.SetIntArray("Day2", missionIndex);
                    break;
                case 2:
                    PlayerPrefsX.SetIntArray("Day3", missionIndex);
                    break;
                case 3:
                    PlayerPrefsX.SetIntArray("Day4", missionIndex);
                    break;
                case 4:
                    PlayerPrefsX.SetIntArray("Day5", missionIndex);
                    break;
                case 5:
                    PlayerPrefsX.SetIntArray("Day6", missionIndex);
                    break;
                default:
                    PlayerPrefsX.SetIntArray("Day7", missionIndex);
                    break;
            }
        }

        // Position on the seven-day bar: DayMission 1 gives 0, 4 gives 0.5 and 7 gives 1.
        progressDay.fillAmount = (PlayerPrefs.GetInt("DayMission") - 1f) / 6f;
    }


    /// <summary>
    /// Chooses between the have-gift and no-gift markers on home by looking for any status 1 across
    /// the seven days. For the current day, when DayMission is 7 or less, slots still at 0 are
    /// tested against live values in a local array that is never saved, so the marker can show a
    /// claim that the panel saves only when it opens. The first status 1 found ends the method.
    /// </summary>
    public void UpdateMissionIconOnHome()
    {
        for (int i = 0; i < 7; i++)
        {
            int[] missionIndex = new int[6];
            switch (i)
            {
                case 0:
                    missionIndex = PlayerPrefsX.GetIntArray("Day1");
                    break;
                case 1:
                    missionIndex = PlayerPrefsX.GetIntArray("Day2");
                    break;
                case 2:
                    missionIndex = PlayerPrefsX.GetIntArray("Day3");
                    break;
                case 3:
                    missionIndex = PlayerPrefsX.GetIntArray("Day4");
                    break;
                case 4:
                    missionIndex = PlayerPrefsX.GetIntArray("Day5");
                    break;
                case 5:
                    missionIndex = PlayerPrefsX.GetIntArray("Day6");
                    break;
                default:
                    missionIndex = PlayerPrefsX.GetIntArray("Day7");
                    break;
            }

            // Read on every pass of the loop; the value stays the same throughout.
            int curDayMission = UnityEngine.PlayerPrefs.GetInt("DayMission");
            if (i == curDayMission - 1 && curDayMission <= 7)
            {
                for (int j = 0; j < missionIndex.Length; j++)
                {
                    // The same tests as in LoadDataMissionCurDay, applied only to slots still at
                    // 0.
                    if (missionIndex[j] == 0)
                    {
                        switch (scriptableObjectMission.dataMissions[i].mission[j].dailyMission)
                        {
                            case DailyMission.BuyVipPack:
                                if (UnityEngine.PlayerPrefs.GetInt("IsVipAccess") == 1)
                                {
                                    missionIndex[j] = 1;
                                }
                                break;
                            case DailyMission.Earngold:
                                if (GameController.instance.maxGold >= scriptableObjectMission.dataMissions[i].mission[j].countMission)
                                {
                                    missionIndex[j] = 1;
                                }
                                break;
                            case DailyMission.PlayMode2PlayerNTime:
                                int nTime = UnityEngine.PlayerPrefs.GetInt("PlayMode2PlayerNTime");
                                if (nTime >= scriptableObjectMission.dataMissions[i].mission[j].countMission)
                                {
                                    missionIndex[j] = 1;
                                }
                                break;
                            case DailyMission.PlayModeCampainNTime:
                                nTime = UnityEngine.PlayerPrefs.GetInt("PlayModeCampainNTime");
                                if (nTime >= scriptableObjectMission.dataMissions[i].mission[j].countMission)
                                {
                                    missionIndex[j] = 1;
                                }
                                break;
                            case DailyMission.ReachLevel:
                                if (GameController.instance.level >= scriptableObjectMission.dataMissions[i].mission[j].countMission)
                                {
                                    missionIndex[j] = 1;
                                }
                                break;
                            case DailyMission.ShareGameNTime:
                                int nTimeShare = UnityEngine.PlayerPrefs.GetInt("ShareGameNTime");
                                if (nTimeShare >= scriptableObjectMission.dataMissions[i].mission[j].countMission)
                                {
                                    missionIndex[j] = 1;
                                }
                                break;
                            case DailyMission.UnlockBow:
                                for (int k = 0; k < UIManager.instance.bowUnlockeds.Count; k++)
                                {
                                    if (UIManager.instance.bowUnlockeds[k] == scriptableObjectMission.dataMissions[i].mission[j].countMission)
                                    {
                                        missionIndex[j] = 1;
                                        break;
                                    }
                                }
                                break;
                            // Here the bow count is the size of bowUnlockeds, not the derived
                            // count that the panel uses.
                            case DailyMission.UnlockNBow:
                                if (UIManager.instance.bowUnlockeds.Count >= scriptableObjectMission.dataMissions[i].mission[j].countMission)
                                {
                                    missionIndex[j] = 1;
                                }
                                break;
                            case DailyMission.UnlockNOutfit:
                                if (UIManager.instance.outfitUnlockeds.Count >= scriptableObjectMission.dataMissions[i].mission[j].countMission)
                                {
                                    missionIndex[j] = 1;
                                }
                                break;
                            case DailyMission.UnlockOutfit:
                                for (int k = 0; k < UIManager.instance.outfitUnlockeds.Count; k++)
                                {
                                    if (UIManager.instance.outfitUnlockeds[k] == scriptableObjectMission.dataMissions[i].mission[j].countMission)
                                    {
                                        missionIndex[j] = 1;
                                        break;
                                    }
                                }
                                break;
                            case DailyMission.UseNHeal:
                                if (UnityEngine.PlayerPrefs.GetInt("UseNHeal") >= scriptableObjectMission.dataMissions[i].mission[j].countMission)
                                {
                                    missionIndex[j] = 1;
                                }
                                break;
                            case DailyMission.UseNShield:
                                if (UnityEngine.PlayerPrefs.GetInt("UseNShield") >= scriptableObjectMission.dataMissions[i].mission[j].countMission)
                                {
                                    missionIndex[j] = 1;
                                }
                                break;
                            case DailyMission.WinAbsoluteNTime:
                                if (UnityEngine.PlayerPrefs.GetInt("WinAbsoluteNTime") >= scriptableObjectMission.dataMissions[i].mission[j].countMission)
                                {
                                    missionIndex[j] = 1;
                                }
                                break;
                            // Counts slots 0 to 4 as promoted so far in this pass; all five above
                            // 0 set slot 5 to 1.
                            case DailyMission.CompleteAllMission:
                                int numComplete = 0;
                                for (int k = 0; k < missionIndex.Length - 1; k++)
                                {
                                    if (missionIndex[k] > 0)
                                    {
                                        numComplete++;
                                    }
                                }

                                if (numComplete == 5)
                                {
                                    missionIndex[5] = 1;
                                }
                                break;
                        }
                    }

                    // Checked for every slot, including ones already at 1 before this pass, so any
                    // unclaimed mission lights the marker.
                    if(missionIndex[j] == 1)
                    {
                        haveGiftMission.SetActive(true);
                        notHaveGiftMission.SetActive(false);
                        return;
                    }
                }
            }
            else
            {
                // Other days, and every day once DayMission passes 7, are judged from stored
                // statuses alone.
                for (int j = 0; j < missionIndex.Length; j++)
                {
                    if (missionIndex[j] == 1)
                    {
                        haveGiftMission.SetActive(true);
                        notHaveGiftMission.SetActive(false);
                        return;
                    }
                }
            }
        }

        // Reached only when no day has a status 1.
        haveGiftMission.SetActive(false);
        notHaveGiftMission.SetActive(true);
    }

    /// <summary>
    /// Rebuilds the grand-reward total from scratch: each claimed slot on each of the seven days
    /// adds that mission's score. The result goes to the label, curScoreReward and the bar, and
    /// then sets the reward button while IsRewarded is 0.
    /// </summary>
    public void LoadScoreReward()
    {
        int countScore = 0;
        int[] arrDay = PlayerPrefsX.GetIntArray("Day1");
        for (int i = 0; i < arrDay.Length; i++)
        {
            // Only a status above 1 counts, so missions that are done but not claimed add nothing
            // yet.
            if (arrDay[i] > 1)
            {
                countScore += scriptableObjectMission.dataMissions[0].mission[i].score;
            }
        }

        arrDay = PlayerPrefsX.GetIntArray("Day2");
        for (int i = 0; i < arrDay.Length; i++)
        {
            if (arrDay[i] > 1)
            {
                countScore += scriptableObjectMission.dataMissions[1].mission[i].score;
            }
        }
        arrDay = PlayerPrefsX.GetIntArray("Day3");
        for (int i = 0; i < arrDay.Length; i++)
        {
            if (arrDay[i] > 1)
            {
                countScore += scriptableObjectMission.dataMissions[2].mission[i].score;
            }
        }
        arrDay = PlayerPrefsX.GetIntArray("Day4");
        for (int i = 0; i < arrDay.Length; i++)
        {
            if (arrDay[i] > 1)
            {
                countScore += scriptableObjectMission.dataMissions[3].mission[i].score;
            }
        }
        arrDay = PlayerPrefsX.GetIntArray("Day5");
        for (int i = 0; i < arrDay.Length; i++)
        {
            if (arrDay[i] > 1)
            {
                countScore += scriptableObjectMission.dataMissions[4].mission[i].score;
            }
        }
        arrDay = PlayerPrefsX.GetIntArray("Day6");
        for (int i = 0; i < arrDay.Length; i++)
        {
            if (arrDay[i] > 1)
            {
                countScore += scriptableObjectMission.dataMissions[5].mission[i].score;
            }
        }
        arrDay = PlayerPrefsX.GetIntArray("Day7");
        for (int i = 0; i < arrDay.Length; i++)
        {
            if (arrDay[i] > 1)
            {
                countScore += scriptableObjectMission.dataMissions[6].mission[i].score;
            }
        }

        // For example, claimed missions worth 100, 150 and 50 give 300, shown as 300/1000 with a
        // fill of 0.3.
        progressRewardTxt.text = countScore + "/1000";
        curScoreReward = countScore;
        progressReward.fillAmount = countScore / 1000f;

        // Once IsRewarded is 1 the button is left as it is, so the locked state set by
        // PressedRewardButton stays.
        if (UnityEngine.PlayerPrefs.GetInt("IsRewarded") == 0)
        {
            if (curScoreReward >= 1000)
            {
                rewardBtn.color = Color.white;
                rewardBtn.raycastTarget = true;
            }
            else
            {
                // Locked look: lockGift's color at half alpha, with clicks blocked.
                rewardBtn.color = new Color(lockGift.r, lockGift.g, lockGift.b, 0.5f);
                rewardBtn.raycastTarget = false;
            }
        }
    }

    /// <summary>
    /// Animates the bar and label from prevProgress to curProgress in ten steps 0.02 seconds apart
    /// after a 2-second wait, then sets the exact final value and the reward button. The button
    /// check reads the curScoreReward field, not the parameter; both hold the same value when
    /// started from PressedGetGoldMission.
    /// </summary>
    public IEnumerator SetAnimProgressReward(int curProgress, int prevProgress)
    {
        yield return new WaitForSeconds(2f);

        // Both bar and label restart at the old value before stepping.
        progressReward.fillAmount = prevProgress / 1000f;
        int startProgress = prevProgress;
        progressRewardTxt.text = startProgress + "/1000";
        int count = 10;
        for(int i = 0; i < count; i++)
        {
            // Integer step size. For example, going from 300 to 350 moves 5 per step. When the
            // gain is below 10 the step is 0, and the label then shows the old value until the
            // animation ends and sets the new one.
            if(prevProgress + (curProgress - startProgress)/ count > curProgress)
            {
                prevProgress = curProgress;
            }
            else
            {
                prevProgress += (curProgress - startProgress)/ count;
            }

            progressRewardTxt.text = prevProgress + "/1000";

            // Each step adds a tenth of the full new value to the fill, capped at the target. From
            // 300 to 350 the fill goes 0.30, then 0.335, then is capped at 0.35 for the remaining
            // steps.
            if (progressReward.fillAmount + (curProgress / 1000f) / count > curProgress / 1000f)
            {
                progressReward.fillAmount = curProgress / 1000f;
            }
            else
            {
                progressReward.fillAmount += (curProgress / 1000f) / count;
            }

            yield return new WaitForSeconds(0.02f);
        }
        // Also covers rounding: from 300 to 357 the steps of 5 end at 350, and this line shows
        // 357.
        progressRewardTxt.text = curProgress + "/1000";

        // Same button rule as in LoadScoreReward.
        if (UnityEngine.PlayerPrefs.GetInt("IsRewarded") == 0)
        {
            if (curScoreReward >= 1000)
            {
                rewardBtn.color = Color.white;
                rewardBtn.raycastTarget = true;
            }
            else
            {
                rewardBtn.color = new Color(lockGift.r, lockGift.g, lockGift.b, 0.5f);
                rewardBtn.raycastTarget = false;
            }
        }
    }

    /// <summary>
    /// Pays the grand reward. It adds and saves 15 heal and 15 shield, starts a 5000-coin effect
    /// through UIManager, sets IsRewarded to 1, makes bow 34 current and saves it, and locks the
    /// button. The method has no check of its own; it depends on the button's raycastTarget, which
    /// the loaders turn on while IsRewarded is 0 and the total is at least 1000.
    /// </summary>
    public void PressedRewardButton()
    {
        GameController.instance.heal += 15;
        PlayerPrefs.SetInt("Heal", GameController.instance.heal);

        GameController.instance.shield += 15;
        PlayerPrefs.SetInt("Shield", GameController.instance.shield);

        // The coins are handed to UIManager's coroutine, and this method keeps no gold count of
        // its own.
        StartCoroutine(UIManager.instance.EffectCoinMoneyPanel(5000, true));
        // IsRewarded 1 also closes the extended mission board in UpdateDateDataDailyMission once
        // DayMission is past 7, and adds one to the derived count used for UnlockNBow.
        PlayerPrefs.SetInt("IsRewarded", 1);
        GameController.instance.currentBow = 34;
        PlayerPrefs.SetInt("CurBow", GameController.instance.currentBow);

        PlayerPrefs.SetInt("IsRewarded", 1);
        rewardBtn.color = new Color(lockGift.r, lockGift.g, lockGift.b, 0.5f);
        rewardBtn.raycastTarget = false;
    }

    /// <summary>
    /// Resets the seven day arrays to six zero statuses and leaves DayMission, the stored date, the
    /// counters and IsRewarded untouched, so the current day starts again with nothing done.
    /// </summary>
    public void SetNewMission()
    {
        int[] arrMissionStatus = new int[6];
        PlayerPrefsX.SetIntArray("Day1", arrMissionStatus);
        PlayerPrefsX.SetIntArray("Day2", arrMissionStatus);
        PlayerPrefsX.SetIntArray("Day3", arrMissionStatus);
        PlayerPrefsX.SetIntArray("Day4", arrMissionStatus);
        PlayerPrefsX.SetIntArray("Day5", arrMissionStatus);
        PlayerPrefsX.SetIntArray("Day6", arrMissionStatus);
        PlayerPrefsX.SetIntArray("Day7", arrMissionStatus);
    }
}
