/*
 * The addition puzzle that keeps children out of the menus. Choice picks two whole numbers from 1
 * up whose sum is at most 9, writes the sum on the panel and hands each of the nine answer buttons
 * its own action; the callers' actions check the answer and close the panel.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ChildLockManager : MonoBehaviour
{
    public int numberLeft;
    public int numberRight;

    public Text question;
    // The answer buttons for 1 to 9, in that order.
    public Button[] answerButtons;
    public GameObject childLockPanelObject;

    private static ChildLockManager childLockManager;

    public static ChildLockManager Instance()
    {
        if (!childLockManager)
        {
            childLockManager = FindObjectOfType(typeof(ChildLockManager)) as ChildLockManager;
        }

        return childLockManager;
    }

    public void Choice(UnityAction oneEvent, UnityAction twoEvent, UnityAction threeEvent, UnityAction fourEvent, UnityAction fiveEvent, UnityAction sixEvent, UnityAction sevenEvent, UnityAction eightEvent, UnityAction nineEvent)
    {
        UnityAction[] answerEvents = { oneEvent, twoEvent, threeEvent, fourEvent, fiveEvent, sixEvent, sevenEvent, eightEvent, nineEvent };

        // For example, 6 on the left leaves 1 to 3 for the right.
        numberLeft = Random.Range(1, 9);
        numberRight = Random.Range(1, 10 - numberLeft);
        question.text = numberLeft + " + " + numberRight;

        for (int i = 0; i < 9; i++)
        {
            answerButtons[i].onClick.RemoveAllListeners();
            answerButtons[i].onClick.AddListener(answerEvents[i]);
        }

        childLockPanelObject.SetActive(true);
    }

    public void ClosePanel()
    {
        childLockPanelObject.SetActive(false);
    }
}
