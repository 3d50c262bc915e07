using UnityEngine;

public class BowUIAnim : MonoBehaviour
{
    public void OnStartMove()
    {
    }
}
