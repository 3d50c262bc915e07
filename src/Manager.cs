/*
 * Runs the rounds of a stick-figure bow duel. It spawns the player, enemy and boss figures under
 * characterTF and gives each a bow. Each figure also gets a firing direction and a screen side
 * that depend on GameController.control. Enemy and boss damage, boss hp, the exp target and the
 * odds of a barrier or of moving figures all grow with GameController.level. SpawnStickManEnemy
 * returns the chosen spot with its row index in z, so RespawnStickManEnemy can place the next
 * figure on a different row. Boss setup runs in coroutines on this component, and the end-game
 * methods stop all of them before destroying every child of characterTF.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class Manager : MonoBehaviour {
    public static Manager instance;
    /// <summary>
    /// Round flags; OnStartGameModeCampain and OnStartGameMode2Player clear both at the start of a
    /// round.
    /// </summary>
    public bool isEndGame, isRevive;
    /// <summary>
    /// startExpEnough is the base exp target; expEnough is the per-round target that
    /// OnStartGameModeCampain derives from it and the level.
    /// </summary>
    public float startExpEnough, expEnough;
    /// <summary>
    /// Base boss hp; CoroutineSpawnBoss adds 3 per level above 1 and caps the result at 150.
    /// </summary>
    public float startHp;
    /// <summary>
    /// Scanned in Start to find the first entry whose endLv covers the current level.
    /// </summary>
    public BlackList[] blackList;
    public Boss[] bosses;
    public Transform poolTF, characterTF;
    /// <summary>
    /// Bow prefabs by index. Enemies, player 2 and non-endless player 1 use entry 0, endless player
    /// 1 uses currentBow, and bosses use an index taken from UIManager.bowBlackLists.
    /// </summary>
    public GameObject[] bows;
    /// <summary>
    /// Outfit prefabs, indexed by currentOutfit for player 1 and through UIManager.outfitBlackLists
    /// for bosses.
    /// </summary>
    public OutfitOfPlayer[] outfitOfPlayers;
    public GameObject enemyPrefab, bossPrefab, playerPrefab, effectBloodBody, effectBloodHead, effectFireArrow, effectIceArrow, effectExplosionArrow, effectSmallFire, effectBigFire, effectTeleport;
    /// <summary>
    /// Set by SpawnStickManPlayer; OnEndWinGameCampain reads player1's hp values and bow.
    /// </summary>
    [HideInInspector] public PlayerController player1, player2;
    /// <summary>
    /// Raised at the start of CoroutineSpawnBoss; within this class only OnStartGameModeCampain
    /// clears it.
    /// </summary>
    public bool isSpawnBoss;
    public BarrierController barrier;
    public AudioSource audioGold;
    /// <summary>
    /// The first Manager to wake becomes the instance; a later Manager leaves it unchanged and is
    /// not destroyed.
    /// </summary>
    private void Awake() {
        if (instance == null) {
            instance = this;
        }
    }
    /// <summary>
    /// Picks the first blackList entry, in array order, whose endLv is at or above the level. With
    /// endLv values 10, 20 and 30, level 14 gives index 1. If no entry matches, curBlackBlist keeps
    /// its previous value.
    /// </summary>
    void Start() {
        for (int i = 0; i < blackList.Length; i++) {
            if (GameController.instance.level <= blackList[i].endLv) {
                GameController.instance.curBlackBlist = i;
                break;
            }
        }
    }
    /// <summary>
    /// Creates one enemy under characterTF with a bow and a health bar. Returns its world position
    /// with the row index in z, so the caller can hand it to RespawnStickManEnemy.
    /// </summary>
    public Vector3 SpawnStickManEnemy(bool isMove) {
        GameObject enemy = Instantiate(enemyPrefab, characterTF);
        float posX = enemyPrefab.transform.position.x;
        float posY = enemyPrefab.transform.position.y;
        // The row defaults to 0 at the prefab's own position. Only when isPlayTutorial equals 1 is
        // a random row 0 to 2 picked, with x anywhere in that row's range and y at the row's
        // minimum.
        int idPosY = 0;
        if (GameController.instance.isPlayTutorial == 1) {
            idPosY = Random.Range(0, 3);
            float tmpX = Random.Range(enemy.GetComponent<EnemyController>().postionEnemys[idPosY].minXAndY.x, enemy.GetComponent<EnemyController>().postionEnemys[idPosY].maxXAndY.x);
            posX = tmpX;
            posY = enemy.GetComponent<EnemyController>().postionEnemys[idPosY].minXAndY.y;
        }
        enemy.GetComponent<StickMan>().isPlayer = false;
        enemy.GetComponent<EnemyController>().idPostion = idPosY;
        // Damage starts at 6 and grows by 0.2 per level, damped by 0.99 per level. Level 1 gives
        // 6. Level 11 gives 6 + 0.904*0.2*10 = 7.81, rounded to 8. Level 51 gives 6 + 0.605*0.2*50
        // = 12.05, rounded to 12.
        float enemyDamage = Mathf.Round(6 + Mathf.Pow(0.99f, GameController.instance.level - 1) * 0.2f * (GameController.instance.level - 1));
        enemy.GetComponent<EnemyController>().OnStart(3, enemyDamage);
        // Control 0 keeps the prefab side and fires left. Any other control value mirrors x,
        // resets the scale to one and fires right.
        if (GameController.instance.control == 0) {
            enemy.transform.position = new Vector3(posX, posY, 0);
            GameObject bow = Instantiate(bows[0], enemy.GetComponent<StickMan>().bowParent.transform);
            bow.transform.localPosition = Vector3.zero;
            bow.GetComponent<BowScript>().stickMan = enemy.GetComponent<StickMan>();
            enemy.GetComponent<StickMan>().dirFire = DirectionFire.Left;
            enemy.GetComponent<StickMan>().bow = bow.GetComponent<BowScript>();
            bow.GetComponent<BowScript>().OnStart(enemy.GetComponent<EnemyController>().damage);
        } else {
            enemy.transform.position = new Vector3(-posX, posY, 0);
            enemy.transform.localScale = Vector3.one;
            GameObject bow = Instantiate(bows[0], enemy.GetComponent<StickMan>().bowParent.transform);
            bow.transform.localPosition = Vector3.zero;
            bow.GetComponent<BowScript>().stickMan = enemy.GetComponent<StickMan>();
            enemy.GetComponent<StickMan>().dirFire = DirectionFire.Right;
            enemy.GetComponent<StickMan>().bow = bow.GetComponent<BowScript>();
            bow.GetComponent<BowScript>().OnStart(enemy.GetComponent<EnemyController>().damage);
        }
        enemy.GetComponent<StickMan>().SpawnHealthBar();
        SoundAndAudioManager.instance.SetAudio(enemy.GetComponent<StickMan>().audioSource);
        // For moving figures, child 1 is reparented under child 0, so from here on it follows
        // child 0's motion.
        if (isMove) {
            enemy.transform.GetChild(1).parent = enemy.transform.GetChild(0);
        }
        enemy.GetComponent<StickMan>().isMove = isMove;
        enemy.GetComponent<StickManAnimation>().OnStart();
        // The returned x is in world space, so under mirrored control it is already negated, which
        // is the form RespawnStickManEnemy's mirrored branch works in.
        if (GameController.instance.control == 0) {
            return new Vector3(posX, posY, idPosY);
        }
        return new Vector3(-posX, posY, idPosY);
    }
    /// <summary>
    /// Spawns a further enemy on a row other than idPosY, placed relative to prevPos, the previous
    /// enemy's world position. Row and x are chosen first; the enemy is then built as in
    /// SpawnStickManEnemy at that spot.
    /// </summary>
    public void RespawnStickManEnemy(int idPosY, Vector2 prevPos, bool isMove) {
        float posX = 0;
        float posY = 0;
        int newIdPosY = 0;
        // The control 0 branch uses the prefab's bounds as given; the else branch repeats the same
        // moves with x mirrored and the bounds negated.
        if (GameController.instance.control == 0) {
            if (!isMove) {
                float tmp = 0;
                // Static enemies move to another row with equal odds: row 0 goes to 1 or 2, row 1
                // to 2 or 0, and row 2 to 0 or 1. An idPosY outside 0 to 2 matches no case and
                // leaves row 0 at x 0.
                switch (idPosY) {
                    case 0:
                        // Random.Range with int arguments excludes the upper bound, so this yields
                        // 1 or 2.
                        newIdPosY = Random.Range(1, 3);
                        if (newIdPosY == 2) {
                            // Row 2 x is drawn across the whole enemy range, ignoring prevPos.
                            posX = Random.Range(enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x, enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x);
                        } else {
                            // Row 1 sits 5 to 10 units right of the previous enemy, clamped to the
                            // range's max. For example, prevPos.x 12 with offset 7 and max 15
                            // gives 19, clamped to 15.
                            tmp = Random.Range(5f, 10f);
                            posX = prevPos.x + tmp;
                            if (posX > enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x) {
                                posX = enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x;
                            }
                        }
                        break;
                    case 1:
                        switch (Random.Range(0, 2)) {
                            case 0:
                                newIdPosY = 2;
                                tmp = Random.Range(5f, 10f);
                                posX = prevPos.x + tmp;
                                if (posX > enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x) {
                                    posX = enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x;
                                }
                                break;
                            case 1:
                                newIdPosY = 0;
                                tmp = Random.Range(5f, 10f);
                                // Dropping to row 0 moves left by 5 to 10 units, clamped at the
                                // range's min.
                                posX = prevPos.x - tmp;
                                if (posX < enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x) {
                                    posX = enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x;
                                }
                                break;
                        }
                        break;
                    case 2:
                        switch (Random.Range(0, 2)) {
                            case 0:
                                newIdPosY = 0;
                                posX = Random.Range(enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x, enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x);
                                break;
                            case 1:
                                newIdPosY = 1;
                                tmp = Random.Range(5f, 10f);
                                posX = prevPos.x - tmp;
                                if (posX < enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x) {
                                    posX = enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x;
                                }
                                break;
                        }
                        break;
                }
            } else {
                // Moving enemies stay 6.5 units apart, stepping left instead when a right step
                // would pass max x. In this branch the row stays at its initial 0.
                if(prevPos.x + 6.5f > enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x) {
                    posX = prevPos.x - 6.5f;
                } else {
                    posX = prevPos.x + 6.5f;
                }
            }
            // y comes from the chosen row's minimum, so enemies placed by row share that row's
            // height.
            posY = enemyPrefab.GetComponent<EnemyController>().postionEnemys[newIdPosY].minXAndY.y;
        } else {

            if (!isMove) {
                float tmp = 0;
                switch (idPosY) {
                    case 0:
                        newIdPosY = Random.Range(1, 3);
                        if (newIdPosY == 2) {
                            // Mirrored full-range draw with negated bounds, so the first argument
                            // is the larger; the float Random.Range still returns a value between
                            // the two.
                            posX = Random.Range(-enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x, -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x);
                        } else {
                            tmp = Random.Range(5f, 10f);
                            // The mirror of stepping right is subtracting the offset, with the
                            // clamp now at the negated max.
                            posX = prevPos.x - tmp;
                            if (posX < -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x) {
                                posX = -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x;
                            }
                        }
                        break;
                    case 1:
                        switch (Random.Range(0, 2)) {
                            case 0:
                                newIdPosY = 2;
                                tmp = Random.Range(5f, 10f);
                                posX = prevPos.x - tmp;
                                if (posX < -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x) {
                                    posX = -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x;
                                }
                                break;
                            case 1:
                                newIdPosY = 0;
                                tmp = Random.Range(5f, 10f);
                                posX = prevPos.x + tmp;
                                // The mirror of stepping left is adding the offset, with the clamp
                                // now at the negated min.
                                if (posX > -enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x) {
                                    posX = -enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x;
                                }
                                break;
                        }
                        break;
                    case 2:
                        switch (Random.Range(0, 2)) {
                            case 0:
                                newIdPosY = 0;
                                posX = Random.Range(-enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x, -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x);
                                break;
                            case 1:
                                newIdPosY = 1;
                                tmp = Random.Range(5f, 10f);
                                posX = prevPos.x + tmp;
                                if (posX > -enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x) {
                                    posX = -enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x;
                                }
                                break;
                        }
                        break;
                }
            } else {
                // Mirrored moving step, 6.5 units apart and turning back if the step would pass
                // the negated min x. Unlike the control 0 branch, the row is then drawn at random
                // from 0 to 2.
                if (prevPos.x + 6.5f > -enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x) {
                    posX = prevPos.x - 6.5f;
                } else {
                    posX = prevPos.x + 6.5f;
                }
                newIdPosY = Random.Range(0, 3);
            }
            posY = enemyPrefab.GetComponent<EnemyController>().postionEnemys[newIdPosY].minXAndY.y;
        }

        // The bow is parented to the StickMan's bowParent, so its zero local position places it at
        // that anchor.
        GameObject enemy = Instantiate(enemyPrefab, characterTF);
        enemy.GetComponent<StickMan>().isPlayer = false;
        enemy.GetComponent<EnemyController>().idPostion = newIdPosY;
        float enemyDamage = Mathf.Round(6 + Mathf.Pow(0.99f, GameController.instance.level - 1) * 0.2f * (GameController.instance.level - 1));
        enemy.GetComponent<EnemyController>().OnStart(3, enemyDamage);
        if (GameController.instance.control == 0) {
            enemy.transform.position = new Vector3(posX, posY, 0);
            GameObject bow = Instantiate(bows[0], enemy.GetComponent<StickMan>().bowParent.transform);
            bow.transform.localPosition = Vector3.zero;
            bow.GetComponent<BowScript>().stickMan = enemy.GetComponent<StickMan>();
            enemy.GetComponent<StickMan>().dirFire = DirectionFire.Left;
            enemy.GetComponent<StickMan>().bow = bow.GetComponent<BowScript>();
            bow.GetComponent<BowScript>().OnStart(enemy.GetComponent<EnemyController>().damage);
        } else {
            // posX is already in mirrored world space here, so unlike SpawnStickManEnemy it is not
            // negated again.
            enemy.transform.position = new Vector3(posX, posY, 0);
            enemy.transform.localScale = Vector3.one;
            GameObject bow = Instantiate(bows[0], enemy.GetComponent<StickMan>().bowParent.transform);
            bow.transform.localPosition = Vector3.zero;
            bow.GetComponent<BowScript>().stickMan = enemy.GetComponent<StickMan>();
            enemy.GetComponent<StickMan>().dirFire = DirectionFire.Right;
            enemy.GetComponent<StickMan>().bow = bow.GetComponent<BowScript>();
            bow.GetComponent<BowScript>().OnStart(enemy.GetComponent<EnemyController>().damage);
        }
        SoundAndAudioManager.instance.SetAudio(enemy.GetComponent<StickMan>().audioSource);
        if (isMove) {
            enemy.transform.GetChild(1).parent = enemy.transform.GetChild(0);
        }
        enemy.GetComponent<StickMan>().isMove = isMove;
        enemy.GetComponent<StickMan>().SpawnHealthBar();
        enemy.GetComponent<StickManAnimation>().OnStart();
    }
    /// <summary>
    /// Boss spawning runs as a coroutine on this component, so the end-game StopAllCoroutines calls
    /// cancel a boss that has not yet appeared.
    /// </summary>
    public void SpawnStickManBoss(int idPosY, Vector2 prevPos, bool isMove) {
        StartCoroutine(CoroutineSpawnBoss(idPosY, prevPos, isMove));
    }
    public IEnumerator CoroutineSpawnBoss(int idPosY, Vector2 prevPos, bool isMove) {
        // Set before the first yield, so it is already true when SpawnStickManBoss returns.
        isSpawnBoss = true;
        yield return new WaitForSeconds(1f);
        // Boss hp grows by 3 per level from startHp and is capped at 150. With startHp 30, level
        // 11 gives 60, and level 50 gives 177, clamped to 150.
        int hp = (int)Mathf.Clamp(startHp + (3 * (GameController.instance.level - 1)), startHp, 150);
        float posX = 0;
        float posY = 0;
        int newIdPosY = 0;
        // The scale is written onto the prefab itself before cloning, so the new boss inherits it
        // and the prefab keeps it for the next spawn. Control 0 flips x, matching its left-firing
        // side.
        if(GameController.instance.control == 0) {
            bossPrefab.transform.localScale = new Vector3(-1, 1, 1);
        } else {
            bossPrefab.transform.localScale = new Vector3(1, 1, 1);
        }       
        GameObject boss = Instantiate(bossPrefab, characterTF);
        float damage = 0;
        // Boss damage compounds by 5% per level up to level 100. Level 1 gives 3.05, and level 100
        // gives about 3 + 125.2*0.05 = 9.26.
        if(GameController.instance.level <= 100) {
            damage = (3 + (Mathf.Pow(1.05f, GameController.instance.level - 1) * 0.05f));
        } else {
            // Past 100 the compounding part is held at its level 100 value and damage rises by
            // 0.05 per level, so level 120 gives about 10.26.
            damage = (3 + (Mathf.Pow(1.05f, 100 - 1) * 0.05f)) + ((GameController.instance.level - 100) * 0.05f);
        }
        boss.GetComponent<BossController>().OnStart(damage, hp);
        boss.GetComponent<StickMan>().isPlayer = false;
        boss.GetComponent<StickMan>().isMove = isMove;
        boss.GetComponent<StickMan>().isJump = true;
        SoundAndAudioManager.instance.SetAudio(boss.GetComponent<StickMan>().audioSource);
        // The outfit index cycles through the current level block: (level - startLv) modulo the
        // block size endLv - startLv + 1. With startLv 11, endLv 20 and level 14, it reads entry 3
        // of outfitBlackLists.
        GameObject outfit = Instantiate(outfitOfPlayers[UIManager.instance.outfitBlackLists[(GameController.instance.level - GameController.instance.startLv) % (GameController.instance.endLv - GameController.instance.startLv + 1)]].outfit, boss.GetComponent<StickMan>().transform);
        outfit.GetComponent<OufitController>().stickMan = boss.transform;
        outfit.GetComponent<OufitController>().SetOutfit();
        outfit.GetComponent<OufitController>().AddHelmet();
        if (GameController.instance.control == 0 ) {
            // Row and x selection matches RespawnStickManEnemy with two differences. From row 0
            // the step to row 1 may be as small as 0, and a move to row 2 draws x from row 2's own
            // range.
            if (!isMove) {
                float tmp = 0;
                switch (idPosY) {
                    case 0:
                        newIdPosY = Random.Range(1, 3);
                        if (newIdPosY == 2) {
                            posX = Random.Range(enemyPrefab.GetComponent<EnemyController>().postionEnemys[2].minXAndY.x, enemyPrefab.GetComponent<EnemyController>().postionEnemys[2].maxXAndY.x);
                        } else {
                            tmp = Random.Range(0f, 10f);
                            posX = prevPos.x + tmp;
                            if (posX > enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x) {
                                posX = enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x;
                            }
                        }
                        break;
                    case 1:
                        switch (Random.Range(0, 2)) {
                            case 0:
                                newIdPosY = 2;
                                tmp = Random.Range(5f, 10f);
                                posX = prevPos.x + tmp;
                                if (posX > enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x) {
                                    posX = enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x;
                                }
                                break;
                            case 1:
                                newIdPosY = 0;
                                tmp = Random.Range(5f, 10f);
                                posX = prevPos.x - tmp;
                                if (posX < enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x) {
                                    posX = enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x;
                                }
                                break;
                        }
                        break;
                    case 2:
                        switch (Random.Range(0, 2)) {
                            case 0:
                                newIdPosY = 0;
                                posX = Random.Range(enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x, enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x);
                                break;
                            case 1:
                                newIdPosY = 1;
                                tmp = Random.Range(5f, 10f);
                                posX = prevPos.x - tmp;
                                if (posX < enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x) {
                                    posX = enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x;
                                }
                                break;
                        }
                        break;
                }
            } else {
                if (prevPos.x + 6.5f > enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x) {
                    posX = prevPos.x - 6.5f;
                } else {
                    posX = prevPos.x + 6.5f;
                }
            }
            posY = enemyPrefab.GetComponent<EnemyController>().postionEnemys[newIdPosY].minXAndY.y;
            boss.transform.position = new Vector3(posX, posY, 0);
            // With the boss's x scale of -1, child 0 starts at x = width + 2, whatever posX is,
            // when characterTF is unscaled. The tweens below spin it once and jump it back onto
            // the boss in 0.5 seconds.
            boss.transform.GetChild(0).localPosition = new Vector3(-(GameController.instance.width + 2 - posX), 0, 0);
            // The boss bow uses the same cycling block index as the outfit, here into
            // bowBlackLists.
            GameObject bow = Instantiate(bows[UIManager.instance.bowBlackLists[(GameController.instance.level - GameController.instance.startLv) % (GameController.instance.endLv - GameController.instance.startLv + 1)]], boss.GetComponent<StickMan>().bowParent.transform);
            bow.transform.localPosition = Vector3.zero;
            bow.GetComponent<BowScript>().stickMan = boss.GetComponent<StickMan>();
            boss.GetComponent<StickMan>().dirFire = DirectionFire.Left;
            boss.GetComponent<StickMan>().bow = bow.GetComponent<BowScript>();
            boss.transform.GetChild(0).transform.DOLocalRotate(new Vector3(0, 0, -360f), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear);
            // DOLocalJump arcs child 0 to local zero with a jump power of 10 and a single jump,
            // linearly, over 0.5 seconds, the same time OnBossEndAppear waits.
            boss.transform.GetChild(0).transform.DOLocalJump(Vector3.zero, 10, 1, 0.5f).SetEase(Ease.Linear);
            bow.GetComponent<BowScript>().OnStart(boss.GetComponent<BossController>().damage);
        } else {
            if (!isMove) {
                float tmp = 0;
                switch (idPosY) {
                    case 0:
                        newIdPosY = Random.Range(1, 3);
                        if (newIdPosY == 2) {
                            posX = Random.Range(-enemyPrefab.GetComponent<EnemyController>().postionEnemys[2].minXAndY.x, -enemyPrefab.GetComponent<EnemyController>().postionEnemys[2].maxXAndY.x);
                        } else {
                            tmp = Random.Range(0f, 10f);
                            posX = prevPos.x - tmp;
                            if (posX < -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x) {
                                posX = -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x;
                            }
                        }
                        break;
                    case 1:
                        switch (Random.Range(0, 2)) {
                            case 0:
                                newIdPosY = 2;
                                tmp = Random.Range(5f, 10f);
                                posX = prevPos.x - tmp;
                                if (posX < -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x) {
                                    posX = -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x;
                                }
                                break;
                            case 1:
                                newIdPosY = 0;
                                tmp = Random.Range(5f, 10f);
                                posX = prevPos.x + tmp;
                                if (posX > -enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x) {
                                    posX = -enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x;
                                }
                                break;
                        }
                        break;
                    case 2:
                        switch (Random.Range(0, 2)) {
                            case 0:
                                newIdPosY = 0;
                                posX = Random.Range(-enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x, -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x);
                                break;
                            case 1:
                                newIdPosY = 1;
                                tmp = Random.Range(5f, 10f);
                                posX = prevPos.x + tmp;
                                if (posX > -enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x) {
                                    posX = -enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x;
                                }
                                break;
                        }
                        break;
                }
            } else {
                if (prevPos.x + 6.5f > -enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x) {
                    posX = prevPos.x - 6.5f;
                } else {
                    posX = prevPos.x + 6.5f;
                }
                newIdPosY = Random.Range(0, 3);
            }
            posY = enemyPrefab.GetComponent<EnemyController>().postionEnemys[newIdPosY].minXAndY.y;
            boss.transform.position = new Vector3(posX, posY, 0);
            // With scale 1 this puts child 0 at x = -(width + 2), the mirror of the control 0
            // entrance.
            boss.transform.GetChild(0).localPosition = new Vector3(-(GameController.instance.width + 2 + posX), 0, 0);
            GameObject bow = Instantiate(bows[UIManager.instance.bowBlackLists[(GameController.instance.level - GameController.instance.startLv) % (GameController.instance.endLv - GameController.instance.startLv + 1)]], boss.GetComponent<StickMan>().bowParent.transform);
            bow.transform.localPosition = Vector3.zero;
            bow.GetComponent<BowScript>().stickMan = boss.GetComponent<StickMan>();
            boss.GetComponent<StickMan>().dirFire = DirectionFire.Right;
            boss.GetComponent<StickMan>().bow = bow.GetComponent<BowScript>();
            boss.transform.GetChild(0).transform.DOLocalRotate(new Vector3(0, 0, -360f), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear);
            boss.transform.GetChild(0).transform.DOLocalJump(Vector3.zero, 10, 1, 0.5f).SetEase(Ease.Linear);
            bow.GetComponent<BowScript>().OnStart(boss.GetComponent<BossController>().damage);
        }

        boss.GetComponent<BossController>().idPostion = newIdPosY;
        // The rest of the setup waits for the entrance tweens and also runs on this component, so
        // it is cancelled along with the other coroutines.
        StartCoroutine(OnBossEndAppear(boss));
        boss.GetComponent<StickMan>().isMove = isMove;        
    }
    /// <summary>
    /// Finishes a boss after its entrance. Only now is child 1 of a moving boss reparented under
    /// child 0, after the jump. The UI, health bar and animation then start, and isJump, true since
    /// spawn, is cleared.
    /// </summary>
    public IEnumerator OnBossEndAppear(GameObject obj) {
        yield return new WaitForSeconds(0.5f);
        if(obj.GetComponent<StickMan>().isMove) {
            obj.transform.GetChild(1).parent = obj.transform.GetChild(0);
        }
        UIManager.instance.OnBossEndAppear();
        obj.GetComponent<BossController>().SpawnHealthBar();
        obj.GetComponent<StickManAnimation>().OnStart();
        obj.GetComponent<StickMan>().isJump = false;
    }
    /// <summary>
    /// Creates player 1 or player 2 under characterTF, calling GetShieldItem when isSpawnShield is
    /// set, and stores its PlayerController in player1 or player2.
    /// </summary>
    public void SpawnStickManPlayer(bool isPlayer1, bool isMove, bool isSpawnShield) {
        if (isPlayer1) {
            float posX = playerPrefab.transform.position.x;
            float posY = playerPrefab.transform.position.y;         
            GameObject player = Instantiate(playerPrefab, characterTF);
            player.GetComponent<StickMan>().isPlayer = true;
            player.GetComponent<StickMan>().ID = 1;
            if (isSpawnShield) {
                player.GetComponent<StickMan>().GetShieldItem(2f, true);
            }
            // Player 1 stays at the prefab position unless isPlayTutorial is non-zero. In that
            // case x is random in the player range and y random between its min and -2.
            if (GameController.instance.isPlayTutorial != 0) {
                posX = Random.Range(player.GetComponent<PlayerController>().minXAndMinY.x, player.GetComponent<PlayerController>().maxXAndMaxY.x);
                posY = Random.Range(player.GetComponent<PlayerController>().minXAndMinY.y, -2f);
            }
            // Endless mode with an outfit selected (currentOutfit 0 or more) dresses the player
            // and adds 1 hp per level of that outfit from UpgradeManager, so outfit level 3 adds 3
            // hp.
            if(GameController.instance.modePlay == Mode.Endless && GameController.instance.currentOutfit >= 0) {
                GameObject outfit = Instantiate(outfitOfPlayers[GameController.instance.currentOutfit].outfit, player.GetComponent<StickMan>().transform);
                outfit.GetComponent<OufitController>().stickMan = player.transform;
                outfit.GetComponent<OufitController>().SetOutfit();
                outfit.GetComponent<OufitController>().AddHelmet();
                outfit.GetComponent<OufitController>().AddHp();
                player.GetComponent<StickMan>().hp += 1f * UpgradeManager.instance.outfitLevel[GameController.instance.currentOutfit];
            }
            if (GameController.instance.control == 0) {
                player.transform.position = new Vector3(posX, posY, 0);
                player.GetComponent<StickMan>().dirFire = DirectionFire.Right;
                GameObject bow;
                // Only endless mode uses the chosen bow and applies isMove; other modes give
                // bows[0] and leave isMove untouched.
                if (GameController.instance.modePlay == Mode.Endless) {
                    bow = Instantiate(bows[GameController.instance.currentBow], player.GetComponent<StickMan>().bowParent.transform);
                    if (isMove) {
                        player.transform.GetChild(1).parent = player.transform.GetChild(0);
                    }
                    player.GetComponent<StickMan>().isMove = isMove;
                } else {
                    bow = Instantiate(bows[0], player.GetComponent<StickMan>().bowParent.transform);
                }
                bow.transform.localPosition = Vector3.zero;
                bow.GetComponent<BowScript>().stickMan = player.GetComponent<StickMan>();
                player.GetComponent<StickMan>().bow = bow.GetComponent<BowScript>();
                bow.GetComponent<BowScript>().OnStart();
            } else {
                // Mirrored control puts player 1 at -posX, flips it with scale -1 and fires left.
                player.GetComponent<StickMan>().dirFire = DirectionFire.Left;
                player.transform.position = new Vector3(-posX, posY, 0);
                player.transform.localScale = new Vector3(-1, 1, 1);
                GameObject bow;
                if (GameController.instance.modePlay == Mode.Endless) {
                    bow = Instantiate(bows[GameController.instance.currentBow], player.GetComponent<StickMan>().bowParent.transform);
                    if (isMove) {
                        player.transform.GetChild(1).parent = player.transform.GetChild(0);
                    }
                    player.GetComponent<StickMan>().isMove = isMove;
                } else {
                    bow = Instantiate(bows[0], player.GetComponent<StickMan>().bowParent.transform);
                }
                bow.transform.localPosition = Vector3.zero;
                bow.GetComponent<BowScript>().stickMan = player.GetComponent<StickMan>();
                player.GetComponent<StickMan>().bow = bow.GetComponent<BowScript>();
                bow.GetComponent<BowScript>().OnStart();
            }
            player1 = player.GetComponent<PlayerController>();
            player.GetComponent<StickMan>().SpawnHealthBar();
            player.GetComponent<StickManAnimation>().OnStart();
            SoundAndAudioManager.instance.SetAudio(player.GetComponent<StickMan>().audioSource);
        } else {       
            // Player 2 is drawn anywhere in the player range and set on the side opposite player
            // 1. In control 0 it is mirrored and faces left. It gets no outfit or chosen bow, and
            // isMove is not applied to it.
            GameObject player = Instantiate(playerPrefab, characterTF);
            float posX = Random.Range(player.GetComponent<PlayerController>().minXAndMinY.x, player.GetComponent<PlayerController>().maxXAndMaxY.x);
            float posY = Random.Range(player.GetComponent<PlayerController>().minXAndMinY.y, player.GetComponent<PlayerController>().maxXAndMaxY.y);
            player.GetComponent<StickMan>().isPlayer = true;
            player.GetComponent<StickMan>().ID = 2;
            if (isSpawnShield) {
                player.GetComponent<StickMan>().GetShieldItem(2f, true);
            }
            if (GameController.instance.control == 0) {
                player.GetComponent<StickMan>().dirFire = DirectionFire.Left;
                player.transform.position = new Vector3(-posX, posY, 0);
                player.transform.localScale = new Vector3(-1, 1, 1);
                GameObject bow = Instantiate(bows[0], player.GetComponent<StickMan>().bowParent.transform);
                bow.transform.localPosition = Vector3.zero;
                bow.GetComponent<BowScript>().stickMan = player.GetComponent<StickMan>();
                player.GetComponent<StickMan>().bow = bow.GetComponent<BowScript>();
                bow.GetComponent<BowScript>().OnStart();
            } else {
                player.GetComponent<StickMan>().dirFire = DirectionFire.Right;
                player.transform.position = new Vector3(posX, posY, 0);
                GameObject bow = Instantiate(bows[0], player.GetComponent<StickMan>().bowParent.transform);
                bow.transform.localPosition = Vector3.zero;
                bow.GetComponent<BowScript>().stickMan = player.GetComponent<StickMan>();
                player.GetComponent<StickMan>().bow = bow.GetComponent<BowScript>();
                bow.GetComponent<BowScript>().OnStart();
            }
            player2 = player.GetComponent<PlayerController>();
            player.GetComponent<StickMan>().SpawnHealthBar();
            player.GetComponent<StickManAnimation>().OnStart();
            SoundAndAudioManager.instance.SetAudio(player.GetComponent<StickMan>().audioSource);
        }
    }
    /// <summary>
    /// Resets round state and spawns a campaign round, which runs under Mode.Endless.
    /// </summary>
    public void OnStartGameModeCampain() {       
        isEndGame = false;
        isRevive = false;
        isSpawnBoss = false;
        GameController.instance.modePlay = Mode.Endless;
        GameController.instance.exp = 0;
        // The exp target is startExpEnough compounded by 5% per level, clamped between
        // startExpEnough and 15, then rounded. For example, startExpEnough 5 at level 10 gives
        // 5*1.551 = 7.76, rounded to 8.
        expEnough = Mathf.Clamp(startExpEnough * Mathf.Pow(1.05f, GameController.instance.level -1), startExpEnough, 15);
        expEnough = Mathf.RoundToInt(expEnough);
        // From level 30 the target gains 1 plus one per full 10 levels past 30, by integer
        // division: level 30 adds 1 and level 45 adds 2.
        if(GameController.instance.level >= 30) {
            expEnough += 1 + (GameController.instance.level - 30) / 10;
        }
        UIManager.instance.SetProgressBarLevel(expEnough);
        if (GameController.instance.level > 1) {
            // The barrier chance in percent is 5 plus 2 per level, capped at 50. Random.Range(0,
            // 100) gives 0 to 99, so level 2 yields 9% and level 23 or above yields 50%.
            int idBarrier = Mathf.Clamp(5 + (GameController.instance.level * 2), 5, 50);
            int randIdBarrier = Random.Range(0, 100);
            if (randIdBarrier < idBarrier) {
                barrier.OnStart();
                barrier.gameObject.SetActive(true);
            }
            randIdBarrier = Random.Range(0, 100);
            // The chance of a moving player paired with a moving enemy is 2% per level, reaching
            // the 50% cap at level 25.
            int percentLive = Mathf.Clamp(2 * GameController.instance.level, 0, 50);
            if (randIdBarrier < percentLive) {
                SpawnStickManPlayer(true, true, false);
                SpawnStickManEnemy(true);
            } else {
                SpawnStickManPlayer(true, false, false);
                // Above level 30 a static round gets a second enemy, placed from the first enemy's
                // returned spot so that it lands on another row.
                if(GameController.instance.level > 30) {
                    Vector3 point = SpawnStickManEnemy(false);
                    RespawnStickManEnemy((int)point.z, new Vector2(point.x, point.y), false);
                } else {
                    SpawnStickManEnemy(false);
                }
            }
        } else {
            // Level 1 or lower gets no barrier roll and only static figures.
            SpawnStickManPlayer(true, false, false);
            if(GameController.instance.level > 30) {
                Vector3 point = SpawnStickManEnemy(false);
                RespawnStickManEnemy((int)point.z, new Vector2(point.x, point.y), false);
            } else {
                SpawnStickManEnemy(false);
            }
        }
    }
    /// <summary>
    /// Starts a local two-player round: PvP mode, both scores and head-shot counts zeroed, both
    /// players spawned static without shields, then the two-player panel started.
    /// </summary>
    public void OnStartGameMode2Player() {
        isEndGame = false;
        isRevive = false;
        GameController.instance.modePlay = Mode.PvP;
        GameController.instance.score1 = 0;
        GameController.instance.score2 = 0;
        GameController.instance.headShot1 = 0;
        GameController.instance.headShot2 = 0;

        SpawnStickManPlayer(true, false, false);
        SpawnStickManPlayer(false, false, false);
        UIManager.instance.mode2PlayerPanel.GetComponent<Mode2PlayerController>().OnStartMode2Player();

    }
    public void OnPauseGame() {

    }
    public void OnResumeGame() {

    }
    /// <summary>
    /// Ends a lost campaign round. Counts the play and hides player 1's fire hints. Shows the daily
    /// bonus after the first play, or the rate panel on the tenth if IsRate is still 0. Then clears
    /// all figures and the saved score.
    /// </summary>
    public void OnEndLoseGameCampain() {       
        // PlayerPrefs.GetInt returns 0 for a missing key, so the first call stores 1.
        PlayerPrefs.SetInt("PlayModeCampainNTime", PlayerPrefs.GetInt("PlayModeCampainNTime") + 1);
        barrier.gameObject.SetActive(false);
        GameController.instance.countPlay += 1;
        UIManager.instance.lineHintFire1.gameObject.SetActive(false);
        UIManager.instance.endHintFire1.SetActive(false);
        UIManager.instance.startHintFire1.SetActive(false);
        if (GameController.instance.countPlay == 1) {
            DailyBonusManager.instance.OnStart();
        }else if (GameController.instance.countPlay == 10 && PlayerPrefs.GetInt("IsRate") == 0) {
            UIManager.instance.OpenRatePanel();
        }
        // Stops pending boss spawns, boss entrances and teleports started on this component before
        // the figures they touch are destroyed.
        StopAllCoroutines();
        UIManager.instance.animBoss.SetActive(false);
        // Destroy is deferred to the end of the frame, so iterating characterTF while destroying
        // its children still visits each child. Non-boss health bars go back to their pool through
        // their parent object first.
        foreach (Transform child in characterTF) {
            // Every child of characterTF must carry a StickMan with a bow, or this call throws.
            child.GetComponent<StickMan>().bow.OnEndGame();
            if (child.GetComponent<StickMan>().healthBar != null && !child.GetComponent<StickMan>().isBoss) {
                child.GetComponent<StickMan>().healthBar.transform.parent.gameObject.Recycle();
            }
            Destroy(child.gameObject);
        }
        GameController.instance.score = 0;
        PlayerPrefs.SetInt("CurScore", GameController.instance.score);
    }
    /// <summary>
    /// Ends a won campaign round. Counts the play and records a full-health win. Clears all
    /// figures, then advances and saves the level and picks which panel follows.
    /// </summary>
    public void OnEndWinGameCampain() {
        PlayerPrefs.SetInt("PlayModeCampainNTime", PlayerPrefs.GetInt("PlayModeCampainNTime") + 1);
        bool isUpdate = true;
        barrier.gameObject.SetActive(false);
        // player1 must already be spawned; its bow's hints are cleared before the teardown.
        player1.bow.ClearHintFire();
        UIManager.instance.lineHintFire1.gameObject.SetActive(false);
        UIManager.instance.endHintFire1.SetActive(false);
        UIManager.instance.startHintFire1.SetActive(false);
        UIManager.instance.animBoss.SetActive(false);
        GameController.instance.countPlay += 1;
        StopAllCoroutines();       
        // A win with curHp still equal to hp counts as a flawless win and shows fxWin; this is
        // read before the figures are destroyed.
        if (player1.curHp == player1.hp) {
            PlayerPrefs.SetInt("WinAbsoluteNTime", PlayerPrefs.GetInt("WinAbsoluteNTime") + 1);
            UIManager.instance.fxWin.SetActive(true);
        } else {
            UIManager.instance.fxWin.SetActive(false);
        }
        foreach (Transform child in characterTF) {
            child.GetComponent<StickMan>().bow.OnEndGame();
            if (child.GetComponent<StickMan>().healthBar != null && !child.GetComponent<StickMan>().isBoss) {
                child.GetComponent<StickMan>().healthBar.transform.parent.gameObject.Recycle();
            }
            Destroy(child.gameObject);
        }
        // The level is raised before the checks below, so they see the new level.
        GameController.instance.level += 1;
        // The first play shows the daily bonus. Otherwise, passing the block's endLv opens
        // OnCompleteBlackListPanel. Either way isUpdate goes false for OnWinGameModeCampain.
        if (GameController.instance.countPlay == 1) {
            isUpdate = false;
            DailyBonusManager.instance.OnStart();
        } else if (GameController.instance.level > GameController.instance.endLv) {
            isUpdate = false;
            UIManager.instance.OnCompleteBlackListPanel(true);
        }
        // Saved after the increment, so the stored value is the next level to play.
        PlayerPrefs.SetInt("Level", GameController.instance.level);
        UIManager.instance.SetLevelTxtMainPanel();
        UIManager.instance.OnWinGameModeCampain(isUpdate);
        // Level events go to the three analytics controllers on reaching level 5, 10, 20 or 30,
        // that is, after winning level 4, 9, 19 or 29.
        if (GameController.instance.level == 5 || GameController.instance.level == 10 || GameController.instance.level == 20 || GameController.instance.level == 30) {
            GameObject.FindObjectOfType<FacebookController>().LogLevelEvent(GameController.instance.level);
            GameObject.FindObjectOfType<AppsFlyerController>().LogLevelEvent(GameController.instance.level);   
            GameObject.FindObjectOfType<FlurryController>().LogLevelEvent(GameController.instance.level);
        }
    }
    /// <summary>
    /// Ends a two-player round: counts the play, hides both players' fire hints and clears the
    /// figures without calling bow.OnEndGame.
    /// </summary>
    public void OnEndGamePvP() {
        PlayerPrefs.SetInt("PlayMode2PlayerNTime", PlayerPrefs.GetInt("PlayMode2PlayerNTime") + 1);
        barrier.gameObject.SetActive(false);
        UIManager.instance.lineHintFire1.gameObject.SetActive(false);
        UIManager.instance.endHintFire1.SetActive(false);
        UIManager.instance.startHintFire1.SetActive(false);

        UIManager.instance.lineHintFire2.gameObject.SetActive(false);
        UIManager.instance.endHintFire2.SetActive(false);
        UIManager.instance.startHintFire2.SetActive(false);

        GameController.instance.countPlay += 1;
        if (GameController.instance.countPlay == 1) {
            DailyBonusManager.instance.OnStart();
        }
        StopAllCoroutines();
        foreach (Transform child in characterTF) {
            if (child.GetComponent<StickMan>().healthBar != null && !child.GetComponent<StickMan>().isBoss) {
                child.GetComponent<StickMan>().healthBar.transform.parent.gameObject.Recycle();
            }
            Destroy(child.gameObject);
        }
    }
    public void OnRestartGame() {
        
    }
    /// <summary>
    /// Teleport runs as a coroutine on this component rather than on the boss, so the end-game
    /// StopAllCoroutines calls cancel it.
    /// </summary>
    public void BossTeleport(BossController boss) {
        StartCoroutine(boss.Teleport());
    }
}
