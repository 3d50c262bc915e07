using UnityEngine;

public class OufitController : MonoBehaviour
{
    public Transform stickMan;
    public string idAnim;
    public string nameOutfit;
    public Color skin;
    public GameObject outfitUI;

    public void SetOutfit()
    {
    }

    public void AddHelmet()
    {
    }

    public void AddHp()
    {
    }
}
