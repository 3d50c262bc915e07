using UnityEngine;

/// <summary>
/// An outfit worn by a stick man: its skin colours the body parts, and its "Helmet" child, if it
/// has one, sits on the head until death releases it.
/// </summary>
public class OufitController : MonoBehaviour
{
    public Transform stickMan;
    public string idAnim;
    public string nameOutfit;
    public Color skin;
    public GameObject outfitUI;

    public void SetOutfit()
    {
        foreach (BodyPart part in stickMan.GetComponentsInChildren<BodyPart>())
        {
            part.GetComponent<SpriteRenderer>().color = skin;
        }
    }

    public void AddHelmet()
    {
        Transform helmet = transform.Find("Helmet");
        if (helmet == null)
        {
            return;
        }
        foreach (BodyPart part in stickMan.GetComponentsInChildren<BodyPart>())
        {
            if (part.name == "Head")
            {
                helmet.SetParent(part.transform);
            }
        }
        helmet.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        stickMan.GetComponent<StickMan>().helmet = helmet.gameObject;
    }

    // Manager adds the outfit's level to hp right after this call, so hp is 6 + level, as the
    // stores show it, with nothing added here.
    public void AddHp()
    {
    }
}
