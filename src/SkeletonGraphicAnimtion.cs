/*
 * Runs a timed idle and attack loop on a Spine SkeletonGraphic and sets its skin and weapon
 * attachments. Update counts curTime while isRun is set; after 4 seconds, or 2 when isMove is set,
 * it plays "attack" once and starts EndAnim. Two seconds later a still figure restarts through
 * OnStart. A moving one slides 400 units right, snaps back to its Awake x through
 * OnCompleteTweenEndAnim, slides again, and then OnStartMove restarts the timer. OnUpgradeAnim
 * interrupts the loop and pauses Update until its own coroutine hands back to EndAnimAttack.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class SkeletonGraphicAnimtion : MonoBehaviour
{
    public bool isMove;
    
    /// <summary>
    /// Index 0 holds the arrow slot and 1 the bow slot, so the list needs at least two entries.
    /// </summary>
    [SerializeField]
    protected List<SlotRegionPair> attachments = new List<SlotRegionPair>();
    
    SkeletonGraphic skeletonGraphic;

    public bool isUpgrading;
    [SerializeField]
    float curTime;

    public bool isRun;

    float startLocalPosX;

    public bool isVIP;
    
    /// <summary>
    /// Latest EndAnim or upgrade coroutine, kept so it can be stopped before a new tween or
    /// upgrade.
    /// </summary>
    Coroutine co;

    public bool isSetSkinAndSlot;

    void Awake ()
    {
        skeletonGraphic = GetComponent<SkeletonGraphic>();
        startLocalPosX = transform.localPosition.x;
    }

    void OnEnable ()
    {
        skeletonGraphic.AnimationState.SetAnimation(0, "idle01", true);
        if(!isMove)
        {
            OnStart("0","0", false);
        }
    }

    void Start () {
        // LateUpdate is called directly so the new skin and attachments show without waiting a
        // frame.
        if(isVIP)
        {
            skeletonGraphic.Skeleton.SetSkin("set_VIP");

            skeletonGraphic.Skeleton.SetSlotsToSetupPose();

            GetComponent<SkeletonGraphic>().Skeleton.SetAttachment(attachments[0].slot, "arrow/VIP");
            GetComponent<SkeletonGraphic>().Skeleton.SetAttachment(attachments[1].slot, "bowl/VIP");

            skeletonGraphic.LateUpdate();
        }
    }

    public void OnStart(string idOutfit, string idBow, bool isSetSkinAndSlot)
    {
        curTime = 0;
        isRun = true;
        skeletonGraphic.AnimationState.SetAnimation(0, "idle01", true);
        if(isSetSkinAndSlot)
        {
            SetSkinAndWeapon(idOutfit, idBow);
        }
    }

    public void OnStartMove()
    {
        curTime = 0;
        isRun = true;
    }

    void Update () {
        if(isUpgrading)
        {
            return;
        }
        if (isRun)
        {
            curTime += Time.deltaTime;
            float curAttackTime = 4f;
            if (isMove)
            {
                curAttackTime = 2f;
            }
            if (curTime > curAttackTime)
            {
                skeletonGraphic.AnimationState.SetAnimation(0, "attack", false);
                isRun = false;
                EndAnimAttack();
            }
        }
    }

    public void EndAnimAttack()
    {
        co = StartCoroutine(EndAnim());
    }

    public IEnumerator EndAnim()
    {
        yield return new WaitForSeconds(2f);
        if(isMove)
        {
            transform.DOLocalMoveX(transform.localPosition.x + 400, 1f).OnComplete(OnCompleteTweenEndAnim);
        }
        else
        {
            OnStart("0", "0", false);
        }
    }

    public void OnCompleteTweenEndAnim()
    {
        // isRun stays false until the second tween calls OnStartMove, so the attack timer is
        // paused during the slide.
        transform.DOKill();
        if(co != null)
        {
            StopCoroutine(co);
        }
       
        transform.localPosition = new Vector3(startLocalPosX, transform.localPosition.y, transform.localPosition.z);

        transform.DOLocalMoveX(transform.localPosition.x + 400, 1f).OnComplete(OnStartMove);

        skeletonGraphic.AnimationState.SetAnimation(0, "idle01", true);

        curTime = 0;
        isRun = false;
    }

    public void OnUpgradeAnim()
    {
        transform.DOKill();
        if (co != null)
        {
            StopCoroutine(co);
        }
        isUpgrading = true;
        // The upgrade plays at local x 0, with "idle01" queued to follow "update" at no delay.
        transform.localPosition = new Vector3(0, transform.localPosition.y, transform.localPosition.z);

        skeletonGraphic.AnimationState.SetAnimation(0, "update", false);
        skeletonGraphic.AnimationState.AddAnimation(0, "idle01", true, 0);
        co = StartCoroutine(OnEndUpgradeAnim());
    }

    public IEnumerator OnEndUpgradeAnim()
    {
        yield return new WaitForSeconds(2f);
        EndAnimAttack();
        curTime = 0;
        isRun = false;
        isUpgrading = false;
    }

    /// <summary>
    /// Outfit IDs without "_" are parsed as integers: "3" gives "set3", 0 or below gives "empty",
    /// and a non-numeric ID makes int.Parse throw. Bow IDs are tested for "V", "pine" and
    /// "reindeer" in turn; otherwise "2" gives "arrow/2" and "bowl/bow2".
    /// </summary>
    public void SetSkinAndWeapon(string idOutfit, string idBow)
    {
        string outfit = "1";
        string arrow = "1";
        string bow = "1";
        
        if(!idOutfit.Contains("_"))
        {
            if(int.Parse(idOutfit) <= 0)
            {
                outfit = "empty";
            }
            else
            {
                outfit = "set" + idOutfit;
            }
        }
        else
        {
            if (idOutfit.Contains("santa"))
            {
                outfit = "santa_nigg";
            }
            else
            {
                outfit = "set" + idOutfit;
            }
        }

        if (idBow.Contains("V"))
        {
            arrow = "arrow/VIP";
            bow = "bowl/VIP";
        }
        else if(idBow.Contains("pine"))
        {
            arrow = "arrow/pine_arrow";
            bow = "bowl/pine_bow";
        }
        else if(idBow.Contains("reindeer"))
        {
            arrow = "arrow/reindeer_arrow";
            bow = "bowl/reindeer_bow";
        }
        else
        {
            arrow = "arrow/" + idBow;
            bow = "bowl/bow" + idBow;
        }

        skeletonGraphic.Skeleton.SetSkin(outfit);

        skeletonGraphic.Skeleton.SetSlotsToSetupPose();

        GetComponent<SkeletonGraphic>().Skeleton.SetAttachment(attachments[0].slot, arrow);
        GetComponent<SkeletonGraphic>().Skeleton.SetAttachment(attachments[1].slot, bow);

        skeletonGraphic.LateUpdate();
    }
}
