using UnityEngine;

/// <summary>
/// An arrow: nocked on a bow until Fly, then it flies under gravity until it strikes a collider.
/// A body part passes the hit to its StickMan; anything else just stops the arrow.
/// </summary>
public class Arrow : MonoBehaviour
{
    public StickMan stickMan;
    public bool isFlying;
    public float damage;
    public float gravity;
    public float lifeTime;
    public Vector2 velocity;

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
        isFlying = false;
        transform.parent = other.transform;
        if (bodyPart == null)
        {
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.trungGo);
        }
        // A dead stick man takes no more hits, so its death is counted once.
        else if (!bodyPart.stickMan.isDie)
        {
            Manager.instance.effectBloodBody.transform.position = transform.position;
            Manager.instance.effectBloodHead.transform.position = transform.position;
            bodyPart.stickMan.GetHit(damage, other.gameObject.name, Manager.instance.effectBloodBody.GetComponent<ParticleSystem>(), Manager.instance.effectBloodHead.GetComponent<ParticleSystem>());
        }
    }
}
