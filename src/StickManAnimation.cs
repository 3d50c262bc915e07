using UnityEngine;

/// <summary>
/// Keeps the stick man's state on its Animator: "IsMove" in moving matches, "IsShooting" while
/// it draws and shoots.
/// </summary>
public class StickManAnimation : MonoBehaviour
{
    public StateStickMan stateStickMan;
    public Animator anim;

    public void OnStart()
    {
        stateStickMan = StateStickMan.Idle;
        anim.SetBool("IsMove", GetComponent<StickMan>().isMove);
        OnIdle();
    }

    public void OnShooting()
    {
        anim.SetBool("IsShooting", true);
    }

    public void OnIdle()
    {
        anim.SetBool("IsShooting", false);
    }
}
