/*
 * Starts two endless yoyo tweens at launch, moving two cubes by the same relative offset: one
 * through the DOMove shortcut, one through the generic DOTween.To getter and setter.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Basics : MonoBehaviour {
    public Transform cubeA;
    public Transform cubeB;
    public Image test;
	// Use this for initialization
	void Start () {

        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
        cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1)
            .SetRelative().SetLoops(-1, LoopType.Yoyo);
    }
    void myFunction(GameObject g)
    {

    }
}
