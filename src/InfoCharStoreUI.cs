using UnityEngine;

public class InfoCharStoreUI : MonoBehaviour
{
    public Transform parent;
}
