using UnityEngine;

public class SuperScrollUI : MonoBehaviour
{
    public int[] valueAccessory;

    public void SetUnlockBtn()
    {
    }

    public void SetValueContentScroll()
    {
    }
}
