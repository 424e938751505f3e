/*
 * Builds a four-loop yoyo sequence: rise and rotate together, then squash on Y, with a relative X
 * move spanning the whole run.
 */
using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour {
    public Transform target;

	// Use this for initialization
	void Start () {

        Sequence mySequence = DOTween.Sequence();

        mySequence.Append(target.DOMoveY(2, 1));
        mySequence.Join(target.DORotate(new Vector3(0, 135, 0), 1));
        mySequence.Append(target.DOScaleY(.2f, 1));
        // At this point Duration is 2 seconds, so the X move starts at 0 and lasts both steps.
        mySequence.Insert(0, target.DOMoveX(4, mySequence.Duration()).SetRelative());
        mySequence.SetLoops(4, LoopType.Yoyo);
    }
}
