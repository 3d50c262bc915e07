using UnityEngine;

public class StickManAnimation : MonoBehaviour
{
    public StateStickMan stateStickMan;

    public void OnStart()
    {
    }

    public void OnShooting()
    {
    }

    public void OnIdle()
    {
    }
}
