using UnityEngine;

public class AddOutfitStickMan : MonoBehaviour
{
    public void SetSkinStickManUI(Color skin)
    {
    }
}
