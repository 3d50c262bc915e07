using UnityEngine;

/// <summary>
/// The bow a StickMan holds: draws, aims and fires its arrows.
/// </summary>
public class BowScript : MonoBehaviour
{
    public StickMan stickMan;
    public float damage;
    public string idAnim;
    public GameObject bowUI, arrowUI;
    public GameObject BowShaft;
    public bool isDoubleArrowDiscrete, isDoubleArrowTogether, isTrippleArrowDiscrete, isTrippleArrowTogether;
    public bool drawingBow, isInitial;
    public Vector3 startPos;
    public float angleAutoFire, forceAutoFire;

    public void OnStart()
    {
    }

    public void OnStart(float damage)
    {
    }

    public void OnEndGame()
    {
    }

    public void ClearHintFire()
    {
    }

    public void BeginBowDraw(bool b)
    {
    }

    public void ContinueBowDraw(Vector3 drag, bool isAuto)
    {
    }

    public void EnemyContinueBowDraw(Vector3 dir, bool isAuto, float force)
    {
    }

    public void FireArrow(Vector3 force, bool isAuto)
    {
    }

    public void CaculateAngleAndForceToTarget(bool isAccurate)
    {
    }
}
