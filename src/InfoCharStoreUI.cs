using UnityEngine;

// The mission bubble of a store: it follows the slot it was opened on while the store scrolls.
public class InfoCharStoreUI : MonoBehaviour
{
    public Transform parent;

    void LateUpdate()
    {
        transform.position = parent.position;
    }
}
