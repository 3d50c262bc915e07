using System.Collections;
using UnityEngine;

/// <summary>
/// The Christmas gift that falls during a match: it lands and goes back to the pool, or an arrow
/// opens it for its gold.
/// </summary>
public class GiftNoel : MonoBehaviour
{
    public float speedFall, minY;

    public void OnStart()
    {
        StartCoroutine(Fall());
    }

    IEnumerator Fall()
    {
        while (transform.position.y > minY)
        {
            transform.position += Vector3.down * speedFall * Time.deltaTime;
            yield return null;
        }
        NoelManager.instance.OnGiftOnGround();
        gameObject.Recycle();
    }

    // Any gift number outside 1 to 3 gives NoelManager's default reward, the in-game gift's.
    public void GetHit()
    {
        GameObject effect = Instantiate(NoelManager.instance.prefabEffectGift, transform.position, Quaternion.identity);
        effect.GetComponent<ParticleSystem>().Play();
        Destroy(effect, 2f);
        NoelManager.instance.PressedGiftBtnNoel(0);
        NoelManager.instance.OnGiftOnGround();
        gameObject.Recycle();
    }
}
