using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LormeTix.Bridge;
using LormeTix.CrossPromotion;

/// <summary>
/// Holds the saved progress and settings and the state of the current match. The saved values are
/// loaded in Awake under the keys the other scripts save them with.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController instance;
    public int level, startLv, endLv, currentBow, currentOutfit, control, sound, music, language;
    public int gold, maxGold, heal, shield, score, bestScore, isVipAccess, countPlay;
    public StateGame stateGame;
    public Mode modePlay;
    public int exp, isPlayTutorial, isSpawnSuperHintFire;
    public int score1, score2, headShot1, headShot2;
    public bool isPlayMode2Player;
    public float timePlayCurMode2Player;
    public float width;
    public int curBlackBlist, countArrow;
    public bool isVideoReady;
    // The same prefabs in the same order as Manager.bows.
    public GameObject[] bows;
    // Regular bow ids (0..29) grouped by how many arrows they fire, for the black-list bosses.
    public List<int> bow1, bow2Discrete, bow2Together, bow3Discrete, bow3Together;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        level = PlayerPrefs.GetInt("Level");
        startLv = PlayerPrefs.GetInt("StartLv");
        endLv = PlayerPrefs.GetInt("EndLv");
        currentBow = PlayerPrefs.GetInt("CurBow");
        currentOutfit = PlayerPrefs.GetInt("CurOutfit", -1);
        control = PlayerPrefs.GetInt("Control");
        sound = PlayerPrefs.GetInt("Sound", 1);
        music = PlayerPrefs.GetInt("Audio", 1);
        language = PlayerPrefs.GetInt("Language");
        gold = PlayerPrefs.GetInt("Gold");
        maxGold = PlayerPrefs.GetInt("MaxGold");
        heal = PlayerPrefs.GetInt("Heal");
        shield = PlayerPrefs.GetInt("Shield");
        score = PlayerPrefs.GetInt("CurScore");
        bestScore = PlayerPrefs.GetInt("BestScore");
        isVipAccess = PlayerPrefs.GetInt("IsVipAccess");
        isPlayTutorial = PlayerPrefs.GetInt("IsPlayTutorial");
        stateGame = StateGame.StartGame;
        width = Camera.main.orthographicSize * Camera.main.aspect;

        bow1 = new List<int>();
        bow2Discrete = new List<int>();
        bow2Together = new List<int>();
        bow3Discrete = new List<int>();
        bow3Together = new List<int>();
        for (int i = 0; i < 30; i++)
        {
            BowScript bow = bows[i].GetComponent<BowScript>();
            if (bow.isDoubleArrowDiscrete)
            {
                bow2Discrete.Add(i);
            }
            else if (bow.isDoubleArrowTogether)
            {
                bow2Together.Add(i);
            }
            else if (bow.isTrippleArrowDiscrete)
            {
                bow3Discrete.Add(i);
            }
            else if (bow.isTrippleArrowTogether)
            {
                bow3Together.Add(i);
            }
            else
            {
                bow1.Add(i);
            }
        }
    }

    private void Start()
    {
        // The cross-promotion list loads once a launch, for this game's package name.
        Controller.instance.Init(Application.identifier);
    }

    public void PreloadResource()
    {
        StartCoroutine(coroPreloadResource());
    }

    IEnumerator coroPreloadResource()
    {
        // A negative value from the bridge destroys this controller's object.
        if (BridgeController.instance.PreloadResources < 0)
        {
            Destroy(gameObject);
        }
        yield break;
    }
}
