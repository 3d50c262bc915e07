using UnityEngine;

// Moves the VIP cards one to the right after timeAutoScroll seconds without a move.
public class VipAccessScroll : MonoBehaviour
{
    public float timeAutoScroll = 3.0f;
    private float curTime;

    void Update()
    {
        curTime += Time.deltaTime;
        if (curTime >= timeAutoScroll)
        {
            UIManager.instance.PressedRightVipAccesspanel();
        }
    }

    public void ResetAutoScroll()
    {
        curTime = 0;
    }
}
