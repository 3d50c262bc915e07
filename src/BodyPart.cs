/*
 * Links a body-part object back to its owning StickMan.
 */
using UnityEngine;

public class BodyPart : MonoBehaviour
{
    public StickMan stickMan;
}
