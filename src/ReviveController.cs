using UnityEngine;
using UnityEngine.Events;
using LormeTix.Bridge;

/// <summary>
/// The revive offer after player1's first campaign death: Continue watches a rewarded ad and
/// brings player1 back shielded; No thanks takes the loss path.
/// </summary>
public class ReviveController : MonoBehaviour
{
    private bool isMove;

    // Called while the dead player1 still exists, so the match's isMove can be kept for the revive.
    public void OnStart()
    {
        isMove = Manager.instance.player1.isMove;
    }

    public void PressedContinueBtn()
    {
        JalvenorCoiLamCCGiKoBiet.instance.NayThiAnReward();
        UnityEvent showComplete = new UnityEvent();
        showComplete.AddListener(() =>
        {
            gameObject.SetActive(false);
            Manager.instance.SpawnStickManPlayer(true, isMove, true);
        });
        BridgeController.instance.ShowRewardedAd(showComplete);
    }

    public void PressedNoThanksBtn()
    {
        JalvenorCoiLamCCGiKoBiet.instance.NayThiAnNoThanks();
        gameObject.SetActive(false);
        UIManager.instance.OnLoseGameModeCampain();
        Manager.instance.OnEndLoseGameCampain();
    }
}
