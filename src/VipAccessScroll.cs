using UnityEngine;

public class VipAccessScroll : MonoBehaviour
{
    public void ResetAutoScroll()
    {
    }
}
