using UnityEngine;

public class ReviveController : MonoBehaviour
{
    public void OnStart()
    {
    }
}
