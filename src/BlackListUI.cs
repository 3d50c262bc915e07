using System.Collections;
using UnityEngine;

/// <summary>
/// A row of the black-list panel. Its coroutines are started by UIManager.
/// </summary>
public class BlackListUI : MonoBehaviour
{
    public IEnumerator OnStartBlackList(float delay)
    {
        yield break;
    }

    public IEnumerator SetBossDefeat(float delay)
    {
        yield break;
    }

    public IEnumerator SetEndBossDefeat(float delay)
    {
        yield break;
    }
}
