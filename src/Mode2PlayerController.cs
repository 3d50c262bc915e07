/*
 * Runs a timed round for the two-player mode: OnStartMode2Player zeroes the clock and raises
 * GameController's isPlayMode2Player flag, then each Update adds frame time, starts the barrier
 * once past half time, and shows the seconds left.
 */
using UnityEngine;

public class Mode2PlayerController : MonoBehaviour {

    public int timeMode2Player;
    public float timePlayCurMode2Player;

    // Update is called once per frame
    void Update () {
        if(GameController.instance.isPlayMode2Player == true)
        {
            if(timePlayCurMode2Player < timeMode2Player*60)
            {
                timePlayCurMode2Player += Time.deltaTime;
                // From half time the barrier is started once, then left to move.
                if(timePlayCurMode2Player > timeMode2Player * 30 && !Manager.instance.barrier.gameObject.activeSelf)
                {
                    Manager.instance.barrier.OnStart();
                    Manager.instance.barrier.gameObject.SetActive(true);
                }
                // Remaining whole seconds, capped at 60: with timeMode2Player 2 and 45.3 s played,
                // 120 - 45 = 75, which shows as 60.
                UIManager.instance.SetTimeTxtMode2Player(Mathf.Clamp( timeMode2Player*60 - Mathf.FloorToInt(timePlayCurMode2Player),0,60));
            }
            else {
                UIManager.instance.SetTimeTxtMode2Player(0);
                if(GameController.instance.modePlay == Mode.PvP)
                {
                    GameController.instance.stateGame = StateGame.EndGame;
                    UIManager.instance.OnEndGamePvP();
                }
                // Clearing the flag makes the end of the round run only once.
                GameController.instance.isPlayMode2Player = false;
            }
        }    
	}

    public void OnStartMode2Player()
    {
        timePlayCurMode2Player = 0;
        GameController.instance.isPlayMode2Player = true;
    }
}
