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

    private ChildLockManager modalPanel;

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
        modalPanel = ChildLockManager.Instance();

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
            modalPanel.Choice(myOneAction, myTwoAction, myThreeAction, myFourAction, myFiveAction, mySixAction, mySevenAction, myEightAction, myNineAction);
        }
    }

    /// <summary>
    /// Handler for the answer 1; the rest differ only in the digit. For example, 4 + 5 loads
    /// Settings only through NineFunction. ClosePanel still runs after a load request on a match,
    /// and on a wrong answer it simply dismisses the puzzle.
    /// </summary>
    void OneFunction()
    {
        if (modalPanel.numberLeft + modalPanel.numberRight == 1)
        {
            ChildUnlockedCall(settings);
        }

        modalPanel.ClosePanel();
    }

    void TwoFunction()
    {
        if (modalPanel.numberLeft + modalPanel.numberRight == 2)
        {
            ChildUnlockedCall(settings);
        }

        modalPanel.ClosePanel();
    }

    void ThreeFunction()
    {

        if (modalPanel.numberLeft + modalPanel.numberRight == 3)
        {
            ChildUnlockedCall(settings);
        }

        modalPanel.ClosePanel();
    }

    void FourFunction()
    {

        if (modalPanel.numberLeft + modalPanel.numberRight == 4)
        {
            ChildUnlockedCall(settings);
        }

        modalPanel.ClosePanel();
    }

    void FiveFunction()
    {

        if (modalPanel.numberLeft + modalPanel.numberRight == 5)
        {
            ChildUnlockedCall(settings);
        }

        modalPanel.ClosePanel();
    }

    void SixFunction()
    {
        if (modalPanel.numberLeft + modalPanel.numberRight == 6)
        {
            ChildUnlockedCall(settings);
        }

        modalPanel.ClosePanel();
    }

    void SevenFunction()
    {
        if (modalPanel.numberLeft + modalPanel.numberRight == 7)
        {
            ChildUnlockedCall(settings);
        }

        modalPanel.ClosePanel();
    }

    void EightFunction()
    {

        if (modalPanel.numberLeft + modalPanel.numberRight == 8)
        {
            ChildUnlockedCall(settings);
        }

        modalPanel.ClosePanel();
    }

    void NineFunction()
    {

        if (modalPanel.numberLeft + modalPanel.numberRight == 9)
        {
            ChildUnlockedCall(settings);
        }

        modalPanel.ClosePanel();
    }

    /// <summary>
    /// Single mode replaces every open scene with the target.
    /// </summary>
    void ChildUnlockedCall(string sceneName)
    {
        SceneManager.LoadScene(sceneName, LoadSceneMode.Single);
    }

}
