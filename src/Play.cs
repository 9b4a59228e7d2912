/*
 * Gates the Settings scene behind the addition puzzle. LoadScene passes MainScene straight
 * through. Any other name opens the child lock with nine answer handlers, and a correct answer
 * always leads to Settings whatever name was passed. Each handler compares numberLeft +
 * numberRight with its digit, loads Settings on a match and closes the puzzle either way.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;


public class Play : MonoBehaviour
{
    /// <summary>
    /// Fixed destination of every correct answer. The sceneName passed to LoadScene is used only to
    /// tell MainScene apart.
    /// </summary>
    private string settings = "Settings";

    private ChildLockManager modalChildLock;

    //deklaracie akcii
    private UnityAction myOneAction;
    private UnityAction myTwoAction;
    private UnityAction myThreeAction;
    private UnityAction myFourAction;
    private UnityAction myFiveAction;
    private UnityAction mySixAction;
    private UnityAction mySevenAction;
    private UnityAction myEightAction;
    private UnityAction myNineAction;

    void Awake()
    {
        modalChildLock = ChildLockManager.Instance();

        myOneAction = new UnityAction(OneFunction);
        myTwoAction = new UnityAction(TwoFunction);
        myThreeAction = new UnityAction(ThreeFunction);
        myFourAction = new UnityAction(FourFunction);
        myFiveAction = new UnityAction(FiveFunction);
        mySixAction = new UnityAction(SixFunction);
        mySevenAction = new UnityAction(SevenFunction);
        myEightAction = new UnityAction(EightFunction);
        myNineAction = new UnityAction(NineFunction);
    }

    public void LoadScene(string sceneName)
    {
        if (sceneName == "MainScene")
        {
            SceneManager.LoadScene(sceneName, LoadSceneMode.Single);
        }
        else
        {
            modalChildLock.Choice(myOneAction, myTwoAction, myThreeAction, myFourAction, myFiveAction, mySixAction, mySevenAction, myEightAction, myNineAction);
        }
    }

    /// <summary>
    /// Handler for the answer 1; the rest differ only in the digit. For example, 4 + 5 loads
    /// Settings only through NineFunction. ClosePanel still runs after a load request on a match,
    /// and on a wrong answer it simply dismisses the puzzle.
    /// </summary>
    void OneFunction()
    {
        if (modalChildLock.numberLeft + modalChildLock.numberRight == 1)
        {
            ChildUnlockedCall(settings);
        }

        modalChildLock.ClosePanel();
    }

    void TwoFunction()
    {
        if (modalChildLock.numberLeft + modalChildLock.numberRight == 2)
        {
            ChildUnlockedCall(settings);
        }

        modalChildLock.ClosePanel();
    }

    void ThreeFunction()
    {

        if (modalChildLock.numberLeft + modalChildLock.numberRight == 3)
        {
            ChildUnlockedCall(settings);
        }

        modalChildLock.ClosePanel();
    }

    void FourFunction()
    {

        if (modalChildLock.numberLeft + modalChildLock.numberRight == 4)
        {
            ChildUnlockedCall(settings);
        }

        modalChildLock.ClosePanel();
    }

    void FiveFunction()
    {

        if (modalChildLock.numberLeft + modalChildLock.numberRight == 5)
        {
            ChildUnlockedCall(settings);
        }

        modalChildLock.ClosePanel();
    }

    void SixFunction()
    {
        if (modalChildLock.numberLeft + modalChildLock.numberRight == 6)
        {
            ChildUnlockedCall(settings);
        }

        modalChildLock.ClosePanel();
    }

    void SevenFunction()
    {
        if (modalChildLock.numberLeft + modalChildLock.numberRight == 7)
        {
            ChildUnlockedCall(settings);
        }

        modalChildLock.ClosePanel();
    }

    void EightFunction()
    {

        if (modalChildLock.numberLeft + modalChildLock.numberRight == 8)
        {
            ChildUnlockedCall(settings);
        }

        modalChildLock.ClosePanel();
    }

    void NineFunction()
    {

        if (modalChildLock.numberLeft + modalChildLock.numberRight == 9)
        {
            ChildUnlockedCall(settings);
        }

        modalChildLock.ClosePanel();
    }

    /// <summary>
    /// Single mode replaces every open scene with the target.
    /// </summary>
    void ChildUnlockedCall(string sceneName)
    {
        SceneManager.LoadScene(sceneName, LoadSceneMode.Single);
    }

}
