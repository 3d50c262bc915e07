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
    public float speedMove;
    // A pooled bar: its child 0 is the fill Image.
    public GameObject healthBarPrefab;
    private Coroutine coShield, coIce;
    private float dirMove = 1f;

    public void Start()
    {
    }

    // In a moving match the man walks to and fro inside his bounds, which are set for control 0
    // and mirrored otherwise.
    public void Update()
    {
        if (!isMove || isDie || isFreeze || GameController.instance.stateGame != StateGame.RunningGame)
        {
            return;
        }
        float side = GameController.instance.control == 0 ? 1f : -1f;
        if (transform.position.x * side <= minXAndMinY.x)
        {
            dirMove = 1f;
        }
        else if (transform.position.x * side >= maxXAndMaxY.x)
        {
            dirMove = -1f;
        }
        transform.position += new Vector3(dirMove * side * speedMove * Time.deltaTime, 0f, 0f);
    }

    public virtual IEnumerator DestroyGameObject()
    {
        yield break;
    }

    /// <summary>
    /// Lowers hp (unless shielded) and marks death at 0; the subclass's CaculateBonus does the rest.
    /// </summary>
    public virtual void GetHit(float damage, string bodyPart, ParticleSystem effectBody, ParticleSystem effectHead)
    {
        if (isShield)
        {
            SoundAndAudioManager.instance.SetAudioHuman(audioSource, SoundAndAudioManager.instance.attackShield);
            return;
        }
        if (bodyPart.Equals("Head"))
        {
            effectHead.Play();
            SoundAndAudioManager.instance.SetAudioHuman(audioSource, SoundAndAudioManager.instance.headshot);
        }
        else
        {
            effectBody.Play();
            SoundAndAudioManager.instance.SetAudioHuman(audioSource, SoundAndAudioManager.instance.trungnguoi);
        }
        TakeDamage(damage);
    }

    public virtual void CaculateBonus(string bodyPart)
    {
    }

    public virtual void GetBomb(float damage)
    {
        TakeDamage(damage);
    }

    void TakeDamage(float damage)
    {
        curHp = Mathf.Max(curHp - damage, 0);
        isDie = curHp <= 0;
        SetHealthBar(true);
    }

    // An ice arrow freezes the man for 3 seconds; a new one starts the time again.
    public void GetIce()
    {
        if (coIce != null)
        {
            StopCoroutine(coIce);
        }
        coIce = StartCoroutine(Ice());
    }

    IEnumerator Ice()
    {
        isFreeze = true;
        SoundAndAudioManager.instance.SetAudioHuman(audioSource, SoundAndAudioManager.instance.ice);
        yield return new WaitForSeconds(3f);
        isFreeze = false;
    }

    public void GetFire()
    {
        StartCoroutine(Fire());
    }

    // A fire arrow's flame flares big, then dies down small; each second of burning takes 1 hp
    // through GetBomb, the harm that strikes no body part.
    IEnumerator Fire()
    {
        GameObject[] flames = { Manager.instance.effectBigFire, Manager.instance.effectSmallFire };
        AudioClip[] sounds = { SoundAndAudioManager.instance.fireGrowBig, SoundAndAudioManager.instance.fireGrowSmall };
        for (int i = 0; i < flames.Length; i++)
        {
            GameObject flame = Instantiate(flames[i], transform);
            flame.SetActive(true);
            flame.GetComponent<ParticleSystem>().Play();
            Destroy(flame, 1f);
            SoundAndAudioManager.instance.SetAudioHuman(audioSource, sounds[i]);
            yield return new WaitForSeconds(1f);
            if (isDie)
            {
                yield break;
            }
            GetBomb(1f);
        }
    }

    public void GetShieldItem(float time, bool isFree)
    {
        if (isDie || (!isFree && !UseItem(ref GameController.instance.shield, "Shield", "UseNShield")))
        {
            return;
        }
        if (coShield != null)
        {
            StopCoroutine(coShield);
        }
        coShield = StartCoroutine(Shield(time));
    }

    IEnumerator Shield(float time)
    {
        isShield = true;
        effectShield.SetActive(true);
        SoundAndAudioManager.instance.SetAudioHuman(audioSource, SoundAndAudioManager.instance.useShield);
        yield return new WaitForSeconds(time);
        isShield = false;
        effectShield.SetActive(false);
    }

    public void GetHealItem(bool isFree)
    {
        if (isDie || (!isFree && !UseItem(ref GameController.instance.heal, "Heal", "UseNHeal")))
        {
            return;
        }
        curHp = hp;
        SetHealthBar(true);
        SoundAndAudioManager.instance.SetAudioHuman(audioSource, SoundAndAudioManager.instance.heal);
    }

    // Takes one item, or 100 gold when none is left; counts the use for the daily missions.
    bool UseItem(ref int count, string key, string missionKey)
    {
        if (count > 0)
        {
            count -= 1;
            PlayerPrefs.SetInt(key, count);
        }
        else if (GameController.instance.gold >= 100)
        {
            UIManager.instance.RunEffectGold(-100, false);
        }
        else
        {
            return false;
        }
        PlayerPrefs.SetInt(missionKey, PlayerPrefs.GetInt(missionKey) + 1);
        UIManager.instance.SetHealTxtModeCampain();
        UIManager.instance.SetShieldTxtModeCampain();
        return true;
    }

    // Runs after Manager has set the final hp, so the stick man starts at full health.
    public void SpawnHealthBar()
    {
        curHp = hp;
        healthBar = healthBarPrefab.Spawn(transform, healthBarPrefab.transform.localPosition).transform.GetChild(0).GetComponent<Image>();
        SetHealthBar(false);
    }

    public void SetHealthBar(bool isAnim)
    {
        if (animHeathBar != null)
        {
            StopCoroutine(animHeathBar);
        }
        if (isAnim)
        {
            animHeathBar = StartCoroutine(AnimHealthBar());
        }
        else
        {
            healthBar.fillAmount = curHp / hp;
        }
    }

    IEnumerator AnimHealthBar()
    {
        float target = curHp / hp;
        while (healthBar.fillAmount != target)
        {
            float step = 2f * Time.deltaTime;
            healthBar.fillAmount = Mathf.Abs(target - healthBar.fillAmount) <= step ? target : healthBar.fillAmount + Mathf.Sign(target - healthBar.fillAmount) * step;
            yield return null;
        }
    }

    public void SpawnCoinEffect(int coins)
    {
        UIManager.instance.RunEffectGold(coins, true);
    }
}
