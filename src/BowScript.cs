using System.Collections;
using UnityEngine;

/// <summary>
/// The bow a StickMan holds: draws, aims and fires its arrows.
/// Shots from the player are drags (the bow aims against the drag, like a slingshot); shots from
/// the AI are vectors (1, tan(angle)) * force in the archer's facing frame, force being the
/// arrow's horizontal speed.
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
    public GameObject arrowPrefab;
    public TypeArrow typeArrow;
    // Dots along the predicted flight, shown while the player draws.
    public Transform hintFire;
    // Arrow speed per unit of drag, and its cap.
    public float forceDrag, maxForce;
    private Arrow arrow;
    private bool isPulled;

    public void OnStart()
    {
        // Each upgrade level adds 30% of the base damage to the equipped campaign bow.
        if (GameController.instance.modePlay == Mode.Endless)
        {
            damage *= 1 + 0.3f * UpgradeManager.instance.bowLevel[GameController.instance.currentBow];
        }
        BeginBowDraw(false);
    }

    public void OnStart(float damage)
    {
        this.damage = damage;
        BeginBowDraw(false);
    }

    public void OnEndGame()
    {
        StopAllCoroutines();
        ClearHintFire();
    }

    public void ClearHintFire()
    {
        hintFire.gameObject.SetActive(false);
    }

    /// <summary>
    /// Nocks a new arrow and arms the bow for a fresh draw.
    /// </summary>
    public void BeginBowDraw(bool isDrawing)
    {
        drawingBow = isDrawing;
        isInitial = true;
        isPulled = false;
        Nock();
        stickMan.canFire = true;
    }

    void Nock()
    {
        if (arrow == null)
        {
            arrow = Instantiate(arrowPrefab, BowShaft.transform).GetComponent<Arrow>();
            arrow.stickMan = stickMan;
            arrow.typeArrow = typeArrow;
        }
    }

    public void ContinueBowDraw(Vector3 drag, bool isAuto)
    {
        Vector2 velocity = Velocity(drag, isAuto);
        Aim(velocity, velocity.magnitude > 0);
        if (!isAuto)
        {
            float gravity = arrowPrefab.GetComponent<Arrow>().gravity;
            Vector2 start = BowShaft.transform.position;
            for (int i = 0; i < hintFire.childCount; i++)
            {
                float t = (i + 1) * 0.08f;
                hintFire.GetChild(i).position = start + velocity * t + new Vector2(0, -0.5f * gravity * t * t);
            }
            hintFire.gameObject.SetActive(true);
        }
    }

    public void EnemyContinueBowDraw(Vector3 dir, bool isAuto, float force)
    {
        Aim(Velocity(dir, isAuto), force > 0);
    }

    public void FireArrow(Vector3 force, bool isAuto)
    {
        Vector2 velocity = Velocity(force, isAuto);
        Aim(velocity, true);
        int count = isTrippleArrowDiscrete || isTrippleArrowTogether ? 3 : (isDoubleArrowDiscrete || isDoubleArrowTogether ? 2 : 1);
        drawingBow = false;
        stickMan.canFire = false;
        ClearHintFire();
        SoundAndAudioManager.instance.SetAudioHuman(stickMan.audioSource, SoundAndAudioManager.instance.fire);
        JalvenorCoiLamCCGiKoBiet.instance.OnFireArrow(count);
        StartCoroutine(Shoot(velocity, count, isDoubleArrowDiscrete || isTrippleArrowDiscrete, isAuto));
    }

    // Together: the extra arrows fan out 5 degrees above and below the first, in the same frame.
    // Discrete: the same shot again after 0.1 s. The AI re-arms itself; the player's bow reloads.
    IEnumerator Shoot(Vector2 velocity, int count, bool isDiscrete, bool isAuto)
    {
        for (int i = 0; i < count; i++)
        {
            Nock();
            float angle = Mathf.Atan2(velocity.y, velocity.x) + (isDiscrete ? 0 : (i + 1) / 2 * (i % 2 == 0 ? -5f : 5f) * Mathf.Deg2Rad);
            arrow.Fly(damage, new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * velocity.magnitude);
            arrow = null;
            if (isDiscrete && i < count - 1)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }
        if (!isAuto)
        {
            yield return new WaitForSeconds(0.5f);
            BeginBowDraw(false);
        }
    }

    float Facing()
    {
        return stickMan.dirFire == DirectionFire.Right ? 1f : -1f;
    }

    // The world velocity of a shot.
    Vector2 Velocity(Vector3 v, bool isAuto)
    {
        if (isAuto)
        {
            return new Vector2(v.x * Facing(), v.y);
        }
        return -(Vector2)v.normalized * Mathf.Min(v.magnitude * forceDrag, maxForce);
    }

    // The draw sound plays once, when the string is first pulled.
    void Aim(Vector2 direction, bool isPulling)
    {
        if (isPulling && !isPulled)
        {
            isPulled = true;
            SoundAndAudioManager.instance.SetAudioHuman(stickMan.audioSource, SoundAndAudioManager.instance.keoCung);
        }
        BowShaft.transform.localRotation = Quaternion.Euler(0, 0, Mathf.Atan2(direction.y, direction.x * Facing()) * Mathf.Rad2Deg);
    }

    /// <summary>
    /// A ballistic estimate towards player1, launched 20 degrees above the straight line; an
    /// inaccurate shot gets 15-30% too little or too much force.
    /// </summary>
    public void CaculateAngleAndForceToTarget(bool isAccurate)
    {
        if (Manager.instance.player1 == null)
        {
            return;
        }
        Vector2 start = BowShaft.transform.position;
        Vector2 target = Manager.instance.player1.transform.position;
        float dx = (target.x - start.x) * Facing();
        float dy = target.y - start.y;
        angleAutoFire = Mathf.Atan2(dy, dx) + 20f * Mathf.Deg2Rad;
        forceAutoFire = dx * Mathf.Sqrt(arrowPrefab.GetComponent<Arrow>().gravity / (2f * (dx * Mathf.Tan(angleAutoFire) - dy)));
        if (!isAccurate)
        {
            forceAutoFire *= Random.Range(0, 2) == 0 ? Random.Range(0.7f, 0.85f) : Random.Range(1.15f, 1.3f);
        }
    }
}
