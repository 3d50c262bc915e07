using System.Collections;
using UnityEngine;

/// <summary>
/// A row of the black-list panel. Its coroutines are started by UIManager and so outlive the row:
/// each stops if the row has been destroyed meanwhile.
/// </summary>
public class BlackListUI : MonoBehaviour
{
    public IEnumerator OnStartBlackList(float delay)
    {
        transform.localScale = Vector3.zero;
        yield return new WaitForSeconds(delay);
        if (this == null)
        {
            yield break;
        }
        transform.localScale = Vector3.one;
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.blackList);
    }

    public IEnumerator SetBossDefeat(float delay)
    {
        Transform defeat = transform.GetChild(0).GetChild(2);
        defeat.gameObject.SetActive(false);
        yield return new WaitForSeconds(delay);
        if (this == null)
        {
            yield break;
        }
        defeat.gameObject.SetActive(true);
        defeat.GetChild(0).localScale = Vector3.one;
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.dongDau);
    }

    /// <summary>
    /// The last boss of a finished round is stamped after all rows are in; then the round is over
    /// on screen and the reward spin starts.
    /// </summary>
    public IEnumerator SetEndBossDefeat(float delay)
    {
        yield return SetBossDefeat(delay);
        if (this == null)
        {
            yield break;
        }
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.blackListComplete);
        UIManager.instance.animCompleteBlackList.SetBool("IsRun", true);
        yield return UIManager.instance.RandomGiftCompleteBlackList(0.5f);
    }
}
