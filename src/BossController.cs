/*
 * Runs a boss archer that waits a level-scaled delay on each running update and rolls whether to
 * shoot. When the roll succeeds, it eases its bow angle and then its draw force toward a computed
 * shot and fires. A fired arrow starts RespawnArrow, which clears isFire and isCountFire after a
 * delay so the cycle restarts, and may enable checkTeleport. Hit and bomb overrides award coins
 * and score once HP reaches zero, then start DestroyGameObject, which ends the campaign level as a
 * win.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossController : StickMan {

    public PostionEnemy[] postionEnemys;

    public int idPostion;

    public float damage;

    private bool rdFire;

    public float accelAngle;

    public float accelForce;

    private float curTime;

    /// <summary>
    /// While true, the update's aiming logic is skipped. Start and each shot set it; RespawnArrow
    /// and Teleport clear it.
    /// </summary>
    private bool isFire;

    /// <summary>
    /// False means the next update sets up a new aim cycle.
    /// </summary>
    private bool isCountFire;

    /// <summary>
    /// True once a shot is chosen, so later updates only keep drawing through Fire.
    /// </summary>
    private bool isFiring;

    private float timeFire;

    private float rdAngleFire;

    /// <summary>
    /// Current drawn angle in degrees, stepped toward rdAngleFire by Fire.
    /// </summary>
    private float angleFire;

    private float rdForceFire;

    private float forceFire;

    private float waitTime;

    public GameObject checkTeleport;

    /// <summary>
    /// Hides the teleport trigger and shield and flags the game as ended. After three seconds it
    /// reports the campaign win and destroys the boss.
    /// </summary>
    public override IEnumerator DestroyGameObject() {
        checkTeleport.SetActive(false);
        effectShield.SetActive(false);
        Manager.instance.isEndGame = true;
        yield return new WaitForSeconds(3f);
        Manager.instance.OnEndWinGameCampain();
        Destroy(gameObject);
    }

    public void Start() {
        base.Start();
        isFire = true;
        // The first cycle is held back two seconds without readying a new arrow.
        StartCoroutine(RespawnArrow(false, 2f));
    }

    /// <summary>
    /// A stationary boss (isMove false) is the only case in which RespawnArrow rolls for teleports.
    /// </summary>
    public void OnStart(float damage, float hp) {
        this.damage = damage;
        this.hp = hp;
        isMove = false;
        curHp = hp;
    }

    public void Update() {
        if (GameController.instance.stateGame != StateGame.RunningGame) {
            return;
        }
        if (isFreeze) {
            return;
        }
        base.Update();
        if (isFire || isDie) {
            return;
        }
        // Setup resets the timer and seeds the current angle from the bow shaft's local z
        // rotation, with zero force.
        if (!isCountFire) {
            isCountFire = true;
            isFiring = false;
            curTime = 0f;
            // 0.6 seconds at level 1, 5% shorter each level, down to 0.2 seconds from level 23.
            waitTime = Mathf.Clamp(0.6f * Mathf.Pow(0.95f, GameController.instance.level - 1), 0.2f, 0.6f);
            rdAngleFire = bow.angleAutoFire * Mathf.Rad2Deg;
            rdForceFire = bow.forceAutoFire;
            angleFire = bow.BowShaft.transform.localRotation.eulerAngles.z;
            forceFire = 0f;
        } else if (!isFiring) {
            curTime += Time.deltaTime;
            if (curTime >= waitTime && !isDie) {
                int fireRoll = Random.Range(0, 100);
                // Percent chance: 15 at level 1, because integer division gives 0, 20 at level 10,
                // and capped at 75 from level 120.
                int fireChance = Mathf.Clamp(15 + GameController.instance.level / 2, 15, 75);
                if (fireRoll < fireChance) {
                    // Choosing to shoot disarms a pending teleport.
                    checkTeleport.SetActive(false);
                    if (Manager.instance.player1 != null && !Manager.instance.player1.isDie) {
                        if (GameController.instance.level > 35) {
                            // Level 36 gives 5 + 1.8 = 6.8 percent; the 20 percent cap is reached
                            // at level 300.
                            float shieldChance = Mathf.Clamp(5f + 0.05f * GameController.instance.level, 5f, 20f);
                            int shieldRoll = Random.Range(0, 100);
                            if (shieldRoll < shieldChance) {
                                GetShieldItem(2f, true);
                            }
                        } else if (GameController.instance.level > 10) {
                            // Integer arithmetic: level 15 gives 30 / 10 = 3 percent and level 35
                            // gives 7.
                            float shieldChance = Mathf.Clamp(2 * GameController.instance.level / 10, 2, 10);
                            int shieldRoll = Random.Range(0, 100);
                            if (shieldRoll < shieldChance) {
                                GetShieldItem(2f, true);
                            }
                        }
                    }
                    float missRoll = Random.Range(0f, 1f);
                    // Grows 8 percent per level, from about 0.022 at level 1, and is capped at 0.3
                    // from level 36.
                    float missChance = Mathf.Clamp(0.02f * Mathf.Pow(1.08f, GameController.instance.level), 0.02f, 0.3f);
                    if (missRoll < missChance) {
                        // Either way, the resulting aim is read back from the bow's auto-fire
                        // fields.
                        bow.CaculateAngleAndForceToTarget(false);
                    } else {
                        bow.CaculateAngleAndForceToTarget(true);
                    }
                    rdAngleFire = bow.angleAutoFire * Mathf.Rad2Deg;
                    rdForceFire = bow.forceAutoFire;
                    stickManAnimation.stateStickMan = StateStickMan.Shooting;
                    stickManAnimation.OnShooting();
                    // The first draw step runs in this update; later ones come through the final
                    // else branch.
                    Fire();
                    isFiring = true;
                } else {
                    // A failed roll returns to setup on the next update, which picks a fresh wait.
                    isCountFire = false;
                    curTime = 0f;
                }
            }
        } else {
            Fire();
        }
    }

    /// <summary>
    /// Steps angleFire toward rdAngleFire at accelAngle per second and clamps it on overshoot.
    /// Force grows at accelForce per second, up to rdForceFire, only once the angle is reached.
    /// Example: going from 10 to 40 degrees at accelAngle 60 takes about half a second before force
    /// rises.
    /// </summary>
    public void Fire() {
        bow.drawingBow = true;
        // Mathf.Sign returns 1 for zero, so equal angles step up and are clamped straight back.
        float direction = Mathf.Sign(rdAngleFire - angleFire);
        angleFire += Time.smoothDeltaTime * accelAngle * direction;
        if ((direction > 0f && angleFire > rdAngleFire) || (direction < 0f && angleFire < rdAngleFire)) {
            angleFire = rdAngleFire;
            forceFire += Time.smoothDeltaTime * accelForce;
            if (forceFire > rdForceFire) {
                forceFire = rdForceFire;
            }
        }
        // The direction (1, tan angle) has the slope of the current angle.
        bow.EnemyContinueBowDraw(new Vector3(1f, Mathf.Tan(angleFire * Mathf.Deg2Rad), 0f), true, forceFire);
        // Exact equality can hold because the clamps copy the target values.
        if (forceFire == rdForceFire && angleFire == rdAngleFire) {
            isFire = true;
            bow.FireArrow(new Vector3(1f, Mathf.Tan(angleFire * Mathf.Deg2Rad), 0f) * forceFire, true);
            bow.drawingBow = false;
            // isFire stays true through the one-second delay, blocking the aiming logic.
            StartCoroutine(RespawnArrow(true, 1f));
        }
    }

    /// <summary>
    /// Does nothing more if the boss died during the wait. Otherwise it optionally readies a new
    /// arrow and idles, then reopens the aim cycle. Above level 50 it arms checkTeleport with a 5 +
    /// 0.2 × level percent chance, for example 17 at level 60, capped at 30 from level 125. Levels
    /// 31 to 50 use a flat 5 percent.
    /// </summary>
    public IEnumerator RespawnArrow(bool isSpawnArrow, float timeRespawn) {
        yield return new WaitForSeconds(timeRespawn);
        if (isDie) {
            yield break;
        }
        if (isSpawnArrow) {
            bow.BeginBowDraw(false);
            stickManAnimation.stateStickMan = StateStickMan.Idle;
            stickManAnimation.OnIdle();
        }
        isFire = false;
        isCountFire = false;
        if (!isMove) {
            if (GameController.instance.level > 50) {
                float teleportChance = Mathf.Clamp(5f + 0.2f * GameController.instance.level, 5f, 30f);
                int teleportRoll = Random.Range(0, 100);
                if (teleportRoll < teleportChance) {
                    checkTeleport.SetActive(true);
                }
            } else if (GameController.instance.level > 30) {
                float teleportChance = 5f;
                int teleportRoll = Random.Range(0, 100);
                if (teleportRoll < teleportChance) {
                    checkTeleport.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Moves to a height index other than the current one, with both alternatives equally likely,
    /// since integer Random.Range excludes its maximum.
    /// </summary>
    public IEnumerator Teleport() {
        switch (idPostion) {
            case 0:
                idPostion = Random.Range(1, 3);
                break;
            case 1:
                int pick = Random.Range(0, 2);
                idPostion = pick == 0 ? 2 : 0;
                break;
            case 2:
                idPostion = Random.Range(0, 2);
                break;
        }
        // Heights come from the regular enemy prefab's table. The x value always uses entry 2's
        // range, mirrored when control is not 0.
        PostionEnemy[] enemyPostions = Manager.instance.enemyPrefab.GetComponent<EnemyController>().postionEnemys;
        float posX;
        if (GameController.instance.control == 0) {
            posX = Random.Range(enemyPostions[2].minXAndY.x, enemyPostions[2].maxXAndY.x);
        } else {
            posX = Random.Range(-enemyPostions[2].minXAndY.x, -enemyPostions[2].maxXAndY.x);
        }
        float posY = enemyPostions[idPostion].minXAndY.y;
        // The shared teleport effect plays at the spot being left.
        Manager.instance.effectTeleport.transform.position = transform.position;
        Manager.instance.effectTeleport.SetActive(true);
        Manager.instance.effectTeleport.GetComponent<ParticleSystem>().Play();
        gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        transform.position = new Vector3(posX, posY, transform.position.z);
        checkTeleport.SetActive(false);
        gameObject.SetActive(true);
        // Clearing both flags reopens the aim cycle at the new spot.
        isFire = false;
        isCountFire = false;
    }

    public override void GetHit(float damage, string bodyPart, ParticleSystem effectBody, ParticleSystem effectHead) {
        base.GetHit(damage, bodyPart, effectBody, effectHead);
        // Runs after base damage, so curHp already reflects this hit.
        CaculateBonus(bodyPart);
    }

    public override void CaculateBonus(string bodyPart) {
        base.CaculateBonus(bodyPart);
        if (curHp <= 0f) {
            ReleaseOutfit();
            // Yields 3 or 4 coins. A headshot triples them, so 3 becomes 9, and doubles the score,
            // so 40 at level 8 becomes 80. VIP adds half again by integer division, so 9 becomes
            // 13.
            int coins = Random.Range(3, 5);
            int score = GameController.instance.level * 5;
            if (bodyPart.Equals("Head")) {
                score *= 2;
                coins += coins * 2;
                // Adds one to the persistent headshot total.
                PlayerPrefs.SetInt("HeadshotCount", PlayerPrefs.GetInt("HeadshotCount") + 1);
            }
            if (GameController.instance.isVipAccess == 1) {
                coins += coins / 2;
            }
            SpawnCoinEffect(coins);
            UIManager.instance.RunEffectScoreModeCampain(score);
            StartCoroutine(DestroyGameObject());
        }
    }

    /// <summary>
    /// Gives the same reward as a body-shot kill, with no headshot case, and also refreshes the
    /// campaign shield and heal texts.
    /// </summary>
    public override void GetBomb(float damage) {
        base.GetBomb(damage);
        if (curHp <= 0f) {
            ReleaseOutfit();
            int coins = Random.Range(3, 5);
            int score = GameController.instance.level * 5;
            if (GameController.instance.isVipAccess == 1) {
                coins += coins / 2;
            }
            SpawnCoinEffect(coins);
            UIManager.instance.RunEffectScoreModeCampain(score);
            UIManager.instance.SetShieldTxtModeCampain();
            UIManager.instance.SetHealTxtModeCampain();
            StartCoroutine(DestroyGameObject());
        }
    }

    public void SpawnHealthBar() {
        // Uses the campaign panel's shared health bar.
        healthBar = UIManager.instance.healthBarModeCampainPanel;
        SetHealthBar(false);
    }

    /// <summary>
    /// Parents the helmet under the boss, unfreezes its body and pushes it with the velocity of the
    /// first grandchild of armToBowParent.
    /// </summary>
    public void ReleaseOutfit() {
        if (helmet != null) {
            helmet.transform.parent = transform;
            helmet.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            helmet.GetComponent<Rigidbody2D>().AddForce(armToBowParent.transform.GetChild(0).GetChild(0).GetComponent<Rigidbody2D>().velocity, ForceMode2D.Force);
        }
    }
}
