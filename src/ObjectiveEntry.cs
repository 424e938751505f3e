/*
 * One row of the objective list: a number label, a description, a subtext, and a current or
 * completed mark. Each state method shows exactly one of the two marks.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveEntry : MonoBehaviour
{
    public Text Number;
    public Text Description;
    public Text SubText;
    public GameObject CurrentMark;
    public GameObject CompletedMark;

    public void SetEntry(int index, int count, string description, string sub)
    {
        // The index is zero-based, so index 0 of 3 shows "1/3".
        Number.text = (index + 1) + "/" + count;
        SetEntry(description, sub);
    }

    public void SetEntry(string description, string sub)
    {
        Description.text = description;
        SubText.text = sub;
    }

    public void SetCurrent()
    {
        CurrentMark.SetActive(true);
        CompletedMark.SetActive(false);
    }

    public void SetCompleted()
    {
        CurrentMark.SetActive(false);
        CompletedMark.SetActive(true);
    }

    public void UpdateSubText(string sub)
    {
        SubText.text = sub;
    }
}
