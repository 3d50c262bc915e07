using UnityEngine;

// The bow store's preview of the selected bow and arrow.
public class BowUIAnim : MonoBehaviour
{
    public void OnStartMove()
    {
        GetComponent<Animator>().Play(0, 0, 0);
    }
}
