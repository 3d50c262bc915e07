using UnityEngine;

public class GiftNoel : MonoBehaviour
{
    public void OnStart()
    {
    }
}
