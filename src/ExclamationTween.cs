/*
 * Loops a relative 0.3 scale pulse every 0.7 seconds while enabled, killed on disable.
 */
using UnityEngine;
using DG.Tweening;

public class ExclamationTween : MonoBehaviour
{
    public Tween myTween;
    void OnEnable()
    {

        myTween = transform.DOScale(.3f, .7f).SetRelative().SetLoops(-1, LoopType.Yoyo);
    }

    void OnDisable()
    {
        myTween.Kill();
    }
}
