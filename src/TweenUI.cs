using UnityEngine;

public class TweenUI : MonoBehaviour
{
    public void OnStartScaleUpdate()
    {
    }

    public void OnEndScaleUpdate()
    {
    }

    public void OnStartTweenColor()
    {
    }
}
