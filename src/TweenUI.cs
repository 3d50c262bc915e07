using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

// The emphasis of a VIP card (it grows while lit) and of a won gift (its colour pulses until
// UIManager calls DOKill on its Image).
public class TweenUI : MonoBehaviour
{
    public float scaleUp = 1.1f;
    public float timeTween = 0.25f;
    public Color tweenColor = new Color(1.0f, 1.0f, 1.0f, 0.5f);

    public void OnStartScaleUpdate()
    {
        transform.DOKill();
        transform.DOScale(scaleUp, timeTween);
    }

    public void OnEndScaleUpdate()
    {
        transform.DOKill();
        transform.DOScale(1.0f, timeTween);
    }

    public void OnStartTweenColor()
    {
        GetComponent<Image>().DOColor(tweenColor, timeTween).SetLoops(-1, LoopType.Yoyo);
    }
}
