/*
 * Turns a player's touches into bow draws and shots, and handles the stick man's death. While the
 * game is running and the figure is not frozen, Update builds an offset from the bow's startPos:
 * ContinueBowDraw runs while dragging and FireArrow runs on release. In the campaign tutorial the
 * positions of the tay0 and tay1 objects stand in for touches. GetHit and GetBomb lower health
 * through the base class; at zero health the helmet is released, points go to the opposite side
 * and DestroyGameObject starts. The side, and so the player number, comes from the sign of the
 * world x position combined with GameController.instance.control.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerController : StickMan
{
    /// <summary>
    /// Set to the world point of the touch that started the current two-player draw.
    /// </summary>
    public Vector3 startTouchMode2Player;
    /// <summary>
    /// Index into Input.touches, not a fingerId, of the finger drawing this bow in two-player
    /// modes, so it shifts when an earlier touch in the array ends.
    /// </summary>
    [SerializeField]
    int indexTouch;
    /// <summary>
    /// Start replaces both with UIManager's objects of the same names. In the tutorial, tay1's
    /// position drives the draw and tay0 becoming active releases it.
    /// </summary>
    public GameObject tay0;
    public GameObject tay1;
    /// <summary>
    /// Hints are hidden at once and the outcome waits three seconds. In Mode1 the first death, with
    /// isRevive false, opens the revive panel and sets isRevive, so a second death calls the lose
    /// handlers; nothing happens once isEndGame is set. In other modes a stick man on player 2's
    /// side clears player2's drawingBow and respawns with a first argument of false, and the other
    /// side uses player1 and true. At x exactly 0 neither side branch runs.
    /// </summary>
    public override IEnumerator DestroyGameObject()
    {
        bow.ClearHintFire();
        effectShield.SetActive(false);
        if(GameController.instance.modePlay == Mode.Mode1)
        {
            UIManager.instance.lineHintFire1.gameObject.SetActive(false);
            UIManager.instance.endHintFire1.SetActive(false);
            UIManager.instance.startHintFire1.SetActive(false);
        }
        else {
            if((transform.position.x > 0 && GameController.instance.control == 0) || (transform.position.x < 0 && GameController.instance.control == 1))
            {
                UIManager.instance.lineHintFire2.gameObject.SetActive(false);
                UIManager.instance.endHintFire2.SetActive(false);
                UIManager.instance.startHintFire2.SetActive(false);
            }
            else if ((transform.position.x > 0 && GameController.instance.control == 1) || (transform.position.x < 0 && GameController.instance.control == 0))
            {
                UIManager.instance.lineHintFire1.gameObject.SetActive(false);
                UIManager.instance.endHintFire1.SetActive(false);
                UIManager.instance.startHintFire1.SetActive(false);
            }
        }
        
        yield return new WaitForSeconds(3f);
        if (GameController.instance.modePlay == Mode.Mode1)
        {
            if (!Manager.instance.isEndGame)
            {
                if (!Manager.instance.isRevive)
                {
                    UIManager.instance.revivePanel.SetActive(true);
                    UIManager.instance.revivePanel.GetComponent<ReviveController>().OnStart();
                    if (GameController.instance.music == 1)
                    {
                        UIManager.instance.revivePanel.GetComponent<AudioSource>().Play();
                    }
                    
                    Manager.instance.isRevive = true;
                }
                else
                {
                    UIManager.instance.OnLoseGameModeCampain();
                    Manager.instance.OnEndLoseGameCampain();
                }
            }
        }
        else
        {
            if ((transform.position.x > 0 && GameController.instance.control == 0) || (transform.position.x < 0 && GameController.instance.control == 1))
            {
                Manager.instance.player2.bow.drawingBow = false;
                Manager.instance.SpawnStickManPlayer(false,false, true);
            }
            else if ((transform.position.x > 0 && GameController.instance.control == 1) || (transform.position.x < 0 && GameController.instance.control == 0))
            {
                Manager.instance.player1.bow.drawingBow = false;
                Manager.instance.SpawnStickManPlayer(true,false, true);
            }
        }
        Destroy(gameObject);
    }
    
    /// <summary>
    /// Runs the base setup first, then clears isClick so the first input counts as a new press, and
    /// takes the hand objects from UIManager.instance, which must already exist.
    /// </summary>
    public void Start()
    {
        base.Start();
        isClick = false;
        tay0 = UIManager.instance.tay0;
        tay1 = UIManager.instance.tay1;
    }

    void Update()
    {
        if(GameController.instance.stateGame == StateGame.RunningGame)
        {
            // Returning here also skips base.Update, so a frozen player runs none of the base
            // per-frame logic.
            if(isFreeze)
            {
                return;
            }
            // Tutorial path, with no touch reading, acting only on Manager.instance.player1. When
            // tay1 first shows, its x,y with z forced to 0 becomes startPos; later frames pass
            // tay1's offset from it to ContinueBowDraw.
            if (GameController.instance.isPlayTutorial == 0 && GameController.instance.modePlay == Mode.Mode1)
            {
                if (!isClick)
                {
                    if (tay1.activeSelf)
                    {
                        stickManAnimation.stateStickMan = StateStickMan.Shooting;
                        stickManAnimation.OnShooting();
                        isClick = true;
                        Vector3 pos = new Vector3(tay1.transform.position.x, tay1.transform.position.y, 0);
                        if (Manager.instance.player1.bow.isInitial)
                        {
                            Manager.instance.player1.bow.isInitial = false;
                            Manager.instance.player1.bow.drawingBow = true;
                            Manager.instance.player1.bow.startPos = pos;
                        }
                    }
                }
                else
                {
                    if (tay1.activeSelf)
                    {
                        Vector3 pos2 = new Vector3(tay1.transform.position.x, tay1.transform.position.y, 0);
                        if (Manager.instance.player1.bow.drawingBow)
                        {
                            Manager.instance.player1.bow.ContinueBowDraw(pos2 - Manager.instance.player1.bow.startPos, false);
                        }
                    }
                }
                // Checked after the press and drag step, so the release fires with tay1's current
                // offset in the same frame as the last drag.
                if (isClick && tay0.activeSelf)
                {
                    isClick = false;
                    Vector3 pos3 = new Vector3(tay1.transform.position.x, tay1.transform.position.y, 0);
                    if (Manager.instance.player1.bow.drawingBow)
                    {
                        Manager.instance.player1.bow.FireArrow(pos3 - Manager.instance.player1.bow.startPos, false);
                    }
                }
            }
            else
            {
                base.Update();
                // Touches over UI elements are ignored, so pressing a button never draws the bow. The
                // newest touch is checked by its finger, since the check without one follows the mouse.
                if (!(Input.touchCount > 0 ? EventSystem.current.IsPointerOverGameObject(Input.touches[Input.touchCount - 1].fingerId) : EventSystem.current.IsPointerOverGameObject()) && !isDie && canFire)
                {
                    // The campaign follows only the newest touch. On Began, isClick is cleared and
                    // isInitial is set, so the block below runs in the same frame and stores the
                    // touch-down world point as startPos and as both ends of the hint line.
                    if (GameController.instance.modePlay == Mode.Mode1)
                    {
                        if (Input.touchCount > 0)
                        {
                            if (Input.touches[Input.touchCount - 1].phase == TouchPhase.Began)
                            {
                                isClick = false;
                                Manager.instance.player1.bow.isInitial = true;
                            }
                            if (!isClick)
                            {
                                stickManAnimation.stateStickMan = StateStickMan.Shooting;
                                stickManAnimation.OnShooting();
                                isClick = true;
                                Vector3 localPos2 = Camera.main.ScreenToWorldPoint(Input.touches[Input.touchCount - 1].position);
                                UIManager.instance.startHintFire1.transform.position = new Vector2(localPos2.x, localPos2.y);
                                UIManager.instance.startHintFire1.SetActive(true);
                                UIManager.instance.lineHintFire1.SetPosition(0, new Vector2(localPos2.x, localPos2.y));
                                UIManager.instance.lineHintFire1.SetPosition(1, new Vector2(localPos2.x, localPos2.y));
                                if (Manager.instance.player1.bow.isInitial)
                                {
                                    Manager.instance.player1.bow.isInitial = false;
                                    Manager.instance.player1.bow.drawingBow = true;
                                    Manager.instance.player1.bow.startPos = localPos2;
                                }
                            }
                            else
                            {
                                // While the finger is held, the end marker and line end follow it,
                                // and the bow draws with the offset from startPos. For example, a
                                // start at (1, 2) and a finger at (-1, 0) give an x,y offset of
                                // (-2, -2).
                                Vector3 localPos1 = Camera.main.ScreenToWorldPoint(Input.touches[Input.touchCount - 1].position);
                                UIManager.instance.endHintFire1.transform.position = new Vector2(localPos1.x, localPos1.y);
                                UIManager.instance.lineHintFire1.SetPosition(1, new Vector2(localPos1.x, localPos1.y));
                                UIManager.instance.lineHintFire1.gameObject.SetActive(true);
                                UIManager.instance.endHintFire1.SetActive(true);
                                if (Manager.instance.player1.bow.drawingBow)
                                {
                                    Manager.instance.player1.bow.ContinueBowDraw(localPos1 - Manager.instance.player1.bow.startPos, false);
                                }
                            }
                            // Ended is tested after the drag step, so the release frame updates
                            // the draw before FireArrow uses the final offset. The hints are then
                            // hidden and isClick is cleared for the next press.
                            if (Input.touches[Input.touchCount - 1].phase == TouchPhase.Ended)
                            {
                                UIManager.instance.lineHintFire1.gameObject.SetActive(false);
                                UIManager.instance.endHintFire1.SetActive(false);
                                UIManager.instance.startHintFire1.SetActive(false);
                                isClick = false;
                                Vector3 localPos = Camera.main.ScreenToWorldPoint(Input.touches[Input.touchCount - 1].position);
                                if (Manager.instance.player1.bow.drawingBow)
                                {
                                    Manager.instance.player1.bow.FireArrow(localPos - Manager.instance.player1.bow.startPos, false);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (Input.touchCount > 0)
                        {

                            // A stick man only starts a draw from a touch that begins on its own
                            // half of the world, split at x = 0. For control 0 or 1 the two
                            // branches together accept exactly the same-side touches, and their
                            // bodies are identical; any other control value accepts none.
                            if (Input.touches[Input.touchCount - 1].phase == TouchPhase.Began)
                            {
                                Vector3 localPos = Camera.main.ScreenToWorldPoint(Input.touches[Input.touchCount - 1].position);
                                if ((localPos.x < 0 && transform.position.x < 0 && GameController.instance.control == 0) || (localPos.x >= 0 && transform.position.x >= 0 && GameController.instance.control == 1))
                                {
                                    isClick = false;
                                    bow.isInitial = true;
                                    // The newest touch's index is stored, and startPos is read
                                    // back through it, so it equals localPos.
                                    indexTouch = Input.touchCount - 1;
                                    startTouchMode2Player = localPos;
                                    Vector3 localPos2 = Camera.main.ScreenToWorldPoint(Input.touches[indexTouch].position);
                                    isClick = true;
                                    stickManAnimation.stateStickMan = StateStickMan.Shooting;
                                    stickManAnimation.OnShooting();
                                    if (bow.isInitial)
                                    {
                                        bow.isInitial = false;
                                        bow.drawingBow = true;
                                        bow.startPos = localPos2;
                                    }
                                }
                                else if ((localPos.x >= 0 && transform.position.x >= 0 && GameController.instance.control == 0) || (localPos.x < 0 && transform.position.x < 0 && GameController.instance.control == 1))
                                {
                                    isClick = false;
                                    bow.isInitial = true;
                                    indexTouch = Input.touchCount - 1;
                                    startTouchMode2Player = localPos;
                                    Vector3 localPos2 = Camera.main.ScreenToWorldPoint(Input.touches[indexTouch].position);
                                    isClick = true;
                                    stickManAnimation.stateStickMan = StateStickMan.Shooting;
                                    stickManAnimation.OnShooting();
                                    if (bow.isInitial)
                                    {
                                        bow.isInitial = false;
                                        bow.drawingBow = true;
                                        bow.startPos = localPos2;
                                    }
                                }
                            }
                            // Example: this player holds index 1 and the touch at index 0 ends, so
                            // touchCount drops to 1 and indexTouch moves to 0. Only a count that
                            // falls to exactly the stored index is adjusted.
                            if(isClick)
                            {
                                if (indexTouch == Input.touchCount)
                                {
                                    indexTouch -= 1;
                                }
                                Vector3 localPos = Camera.main.ScreenToWorldPoint(Input.touches[indexTouch].position);
                                if (bow.drawingBow)
                                {
                                    bow.ContinueBowDraw(localPos - bow.startPos, false);
                                }
                                // Firing clears isClick, so this bow ignores touches until a new
                                // one begins on its side.
                                if (Input.touches[indexTouch].phase == TouchPhase.Ended)
                                {
                                    Vector3 localPos1 = Camera.main.ScreenToWorldPoint(Input.touches[indexTouch].position);
                                    if (bow.drawingBow)
                                    {
                                        bow.FireArrow(localPos1 - bow.startPos, false);
                                    }
                                    isClick = false;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// The base class applies the damage, then the death checks in CaculateBonus run with the same
    /// body part name.
    /// </summary>
    public override void GetHit(float damage, string bodyPart, ParticleSystem effectBody, ParticleSystem effectHead)
    {
        base.GetHit(damage, bodyPart, effectBody, effectHead);
        CaculateBonus(bodyPart);
    }
    /// <summary>
    /// Death handling runs when curHp is at or below zero after the base bonus step. A "Head" hit
    /// is worth 2 points and adds a headshot, and any other part is worth 1. For example, a head
    /// kill of a stick man with x &lt; 0 under control 0 adds 2 to score2 and 1 to headShot2.
    /// Points count only in PvP, but the bar is recycled, the helmet released and DestroyGameObject
    /// started in every mode.
    /// </summary>
    public override void CaculateBonus(string bodyPart)
    {
        base.CaculateBonus(bodyPart);
        if (curHp <= 0)
        {
            if (animHeathBar != null)
            {
                StopCoroutine(animHeathBar);
            }
            healthBar.transform.parent.gameObject.Recycle();
            ReleaseOutfit();
            if (GameController.instance.modePlay == Mode.PvP)
            {
                int point = 1;
                if (bodyPart.Equals("Head"))
                {
                    point = 2;
                }
                if (transform.position.x < 0 && GameController.instance.control == 0 || transform.position.x > 0 && GameController.instance.control == 1)
                {
                    GameController.instance.score2 += point;
                    GameController.instance.headShot2 += bodyPart.Equals("Head") ? 1 : 0;
                    UIManager.instance.SetScoreTxtPlayer(false);
                }
                else if (transform.position.x < 0 && GameController.instance.control == 1 || transform.position.x > 0 && GameController.instance.control == 0)
                {
                    GameController.instance.score1 += point;
                    GameController.instance.headShot1 += bodyPart.Equals("Head") ? 1 : 0;
                    UIManager.instance.SetScoreTxtPlayer(true);
                }
            }
            StartCoroutine(DestroyGameObject());
        }
    }
    /// <summary>
    /// While isShield is set the bomb does nothing, not even the base damage. Unlike CaculateBonus,
    /// a bomb death scores in any mode.
    /// </summary>
    public override void GetBomb(float damage)
    {
        if(!isShield)
        {
            base.GetBomb(damage);
            if (curHp <= 0)
            {
                if (animHeathBar != null)
                {
                    StopCoroutine(animHeathBar);
                }
                healthBar.transform.parent.gameObject.Recycle();
                ReleaseOutfit();
                // Bomb kills always give 1 point, with no headshot bonus. As in CaculateBonus, a
                // death on one side scores for the other player.
                int point = 1;
                if (transform.position.x < 0 && GameController.instance.control == 1 || transform.position.x > 0 && GameController.instance.control == 0)
                {
                    GameController.instance.score1 += point;
                    UIManager.instance.SetScoreTxtPlayer(true);
                }
                else if (transform.position.x < 0 && GameController.instance.control == 0 || transform.position.x > 0 && GameController.instance.control == 1)
                {
                    GameController.instance.score2 += point;
                    UIManager.instance.SetScoreTxtPlayer(false);
                }
                StartCoroutine(DestroyGameObject());
            }
        }
    }
    /// <summary>
    /// Lets the helmet fall free. It is parented to this stick man, its Rigidbody2D constraints are
    /// removed, and the velocity of the first grandchild under armToBowParent is applied as a
    /// force. The helmet and that child chain each need a Rigidbody2D.
    /// </summary>
    public void ReleaseOutfit()
    {
        if(helmet != null)
        {
            helmet.transform.parent = transform;
            helmet.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            helmet.GetComponent<Rigidbody2D>().AddForce(armToBowParent.transform.GetChild(0).GetChild(0).GetComponent<Rigidbody2D>().velocity);
        }
    }
}
