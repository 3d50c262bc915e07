using UnityEngine;

/// <summary>
/// An arrow: nocked on a bow until Fly, then it flies under gravity until it strikes a collider.
/// A body part passes the hit to its StickMan; anything else just stops the arrow. A bomb arrow
/// explodes wherever it stops; ice and fire arrows also freeze or burn the man they harm.
/// </summary>
public class Arrow : MonoBehaviour
{
    public StickMan stickMan;
    public bool isFlying;
    public float damage;
    public float gravity;
    public float lifeTime;
    public Vector2 velocity;
    public TypeArrow typeArrow;

    public void Fly(float damage, Vector2 velocity)
    {
        this.damage = damage;
        this.velocity = velocity;
        isFlying = true;
        transform.parent = null;
        Destroy(gameObject, lifeTime);
    }

    private void Update()
    {
        if (isFlying)
        {
            velocity.y -= gravity * Time.deltaTime;
            transform.position += (Vector3)(velocity * Time.deltaTime);
            transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        BodyPart bodyPart = other.GetComponent<BodyPart>();
        if (!isFlying || (bodyPart != null && bodyPart.stickMan == stickMan))
        {
            return;
        }
        // checkTeleport is a zone, not a target: the boss jumps away and the arrow flies on. A
        // shielded boss needs no dodge and a frozen one cannot move; the jump's deactivation would
        // also stop the coroutine that ends the shield or the freeze.
        BossController boss = FindObjectOfType<BossController>();
        if (boss != null && other.gameObject == boss.checkTeleport)
        {
            if (boss != stickMan && !boss.isShield && !boss.isFreeze)
            {
                Manager.instance.BossTeleport(boss);
            }
            return;
        }
        isFlying = false;
        transform.parent = other.transform;
        if (other.GetComponent<GiftNoel>() != null)
        {
            other.GetComponent<GiftNoel>().GetHit();
        }
        else if (typeArrow == TypeArrow.Bomb)
        {
            Explode();
        }
        else if (bodyPart == null)
        {
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.trungGo);
        }
        // A dead stick man takes no more hits, so its death is counted once.
        else if (!bodyPart.stickMan.isDie)
        {
            StickMan man = bodyPart.stickMan;
            Manager.instance.effectBloodBody.transform.position = transform.position;
            Manager.instance.effectBloodHead.transform.position = transform.position;
            man.GetHit(damage, other.gameObject.name, Manager.instance.effectBloodBody.GetComponent<ParticleSystem>(), Manager.instance.effectBloodHead.GetComponent<ParticleSystem>());
            // Ice and fire take hold only on a man the arrow harmed and left alive.
            if (man.isShield || man.isDie)
            {
                return;
            }
            if (typeArrow == TypeArrow.Ice)
            {
                PlayEffect(Manager.instance.effectIceArrow);
                man.GetIce();
            }
            else if (typeArrow == TypeArrow.Fire)
            {
                PlayEffect(Manager.instance.effectFireArrow);
                man.GetFire();
            }
        }
    }

    // The bomb hurts every living stick man within 3 units of where it stops, its shooter too.
    void Explode()
    {
        PlayEffect(Manager.instance.effectExplosionArrow);
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.arrowExplosion);
        foreach (StickMan man in Manager.instance.characterTF.GetComponentsInChildren<StickMan>())
        {
            if (!man.isDie && Vector2.Distance(man.transform.position, transform.position) < 3f)
            {
                man.GetBomb(damage);
            }
        }
    }

    void PlayEffect(GameObject effect)
    {
        effect.transform.position = transform.position;
        effect.SetActive(true);
        effect.GetComponent<ParticleSystem>().Play();
    }
}
