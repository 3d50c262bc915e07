using System.Collections;
using UnityEngine;

/// <summary>
/// A campaign enemy: shoots at player1 every timeFire seconds; its death pays coins, score and
/// experience, then brings the next enemy or, once the level's goal is reached, the boss.
/// </summary>
public class EnemyController : StickMan
{
    public PostionEnemy[] postionEnemys;
    public int idPostion;
    public float damage;
    public float timeFire;

    public void Start()
    {
        base.Start();
        StartCoroutine(AutoFire());
    }

    public void OnStart(float damage, float hp)
    {
        this.damage = damage;
        this.hp = hp;
        curHp = hp;
    }

    // The tutorial's enemy never shoots.
    IEnumerator AutoFire()
    {
        while (!isDie)
        {
            yield return new WaitForSeconds(timeFire);
            if (isDie || isFreeze || GameController.instance.isPlayTutorial == 0 || GameController.instance.stateGame != StateGame.RunningGame || Manager.instance.player1 == null || Manager.instance.player1.isDie)
            {
                continue;
            }
            bow.CaculateAngleAndForceToTarget(Random.Range(0, 100) < 70);
            Vector3 dir = new Vector3(1f, Mathf.Tan(bow.angleAutoFire), 0f);
            stickManAnimation.stateStickMan = StateStickMan.Shooting;
            stickManAnimation.OnShooting();
            bow.drawingBow = true;
            bow.EnemyContinueBowDraw(dir, true, bow.forceAutoFire);
            yield return new WaitForSeconds(0.5f);
            if (isDie)
            {
                yield break;
            }
            bow.FireArrow(dir * bow.forceAutoFire, true);
            yield return new WaitForSeconds(1f);
            bow.BeginBowDraw(false);
            stickManAnimation.stateStickMan = StateStickMan.Idle;
            stickManAnimation.OnIdle();
        }
    }

    public override IEnumerator DestroyGameObject()
    {
        effectShield.SetActive(false);
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }

    public override void GetHit(float damage, string bodyPart, ParticleSystem effectBody, ParticleSystem effectHead)
    {
        base.GetHit(damage, bodyPart, effectBody, effectHead);
        CaculateBonus(bodyPart);
    }

    // A bomb strikes no body part, so its kill has no headshot bonus.
    public override void GetBomb(float damage)
    {
        base.GetBomb(damage);
        CaculateBonus("");
    }

    bool IsLastEnemy()
    {
        foreach (EnemyController enemy in Manager.instance.characterTF.GetComponentsInChildren<EnemyController>())
        {
            if (!enemy.isDie)
            {
                return false;
            }
        }
        return true;
    }

    public override void CaculateBonus(string bodyPart)
    {
        base.CaculateBonus(bodyPart);
        if (curHp <= 0f)
        {
            if (animHeathBar != null)
            {
                StopCoroutine(animHeathBar);
            }
            // Cleared so that Manager's end-of-game loop does not recycle the bar a second time.
            healthBar.transform.parent.gameObject.Recycle();
            healthBar = null;
            // Coins are 1 or 2 and score the level; a headshot triples the coins and doubles the
            // score, VIP adds half the coins again rounded down.
            int coins = Random.Range(1, 3);
            int score = GameController.instance.level;
            if (bodyPart.Equals("Head"))
            {
                score *= 2;
                coins += coins * 2;
                PlayerPrefs.SetInt("HeadshotCount", PlayerPrefs.GetInt("HeadshotCount") + 1);
            }
            if (GameController.instance.isVipAccess == 1)
            {
                coins += coins / 2;
            }
            SpawnCoinEffect(coins);
            UIManager.instance.RunEffectScoreModeCampain(score);
            if (GameController.instance.isPlayTutorial == 0)
            {
                GameController.instance.isPlayTutorial = 1;
                PlayerPrefs.SetInt("IsPlayTutorial", 1);
                UIManager.instance.animTutorial.gameObject.SetActive(false);
            }
            GameController.instance.exp += 1;
            UIManager.instance.SetProgressBarLevel(Manager.instance.expEnough);
            // Above level 30 two enemies fight at once; the match goes on at the last one's death.
            if (IsLastEnemy())
            {
                if (GameController.instance.exp >= Manager.instance.expEnough)
                {
                    UIManager.instance.OnBossStartAppear();
                    Manager.instance.SpawnStickManBoss(idPostion, transform.position, isMove);
                }
                else
                {
                    Manager.instance.RespawnStickManEnemy(idPostion, transform.position, isMove);
                }
            }
            StartCoroutine(DestroyGameObject());
        }
    }
}
