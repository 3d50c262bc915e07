using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of every archer: the player, the enemies and the boss.
/// </summary>
public class StickMan : MonoBehaviour
{
    public BowScript bow;
    public GameObject bowParent;
    public DirectionFire dirFire;
    public bool isPlayer;
    public int ID;
    public bool isMove, isJump, isBoss;
    public float hp, curHp;
    public bool isDie, isFreeze, canFire, isShield;
    public GameObject effectShield;
    public bool isClick;
    public StickManAnimation stickManAnimation;
    public Image healthBar;
    public Coroutine animHeathBar;
    public GameObject helmet, armToBowParent;
    public AudioSource audioSource;
    public Vector2 minXAndMinY, maxXAndMaxY;

    public void Start()
    {
    }

    public void Update()
    {
    }

    public virtual IEnumerator DestroyGameObject()
    {
        yield break;
    }

    public virtual void GetHit(float damage, string bodyPart, ParticleSystem effectBody, ParticleSystem effectHead)
    {
    }

    public virtual void CaculateBonus(string bodyPart)
    {
    }

    public virtual void GetBomb(float damage)
    {
    }

    public void GetShieldItem(float time, bool isFree)
    {
    }

    public void GetHealItem(bool isFree)
    {
    }

    public void SpawnHealthBar()
    {
    }

    public void SetHealthBar(bool isAnim)
    {
    }

    public void SpawnCoinEffect(int coins)
    {
    }
}
