using UnityEngine;
using UnityEngine.UI;

// The stick man of a boss-list row.
public class AddOutfitStickMan : MonoBehaviour
{
    // Tints the body images the row already has; the outfit is added after.
    public void SetSkinStickManUI(Color skin)
    {
        foreach (Image body in GetComponentsInChildren<Image>())
        {
            body.color = skin;
        }
    }
}
