/*
 * Guards scene changes from the menus behind the addition puzzle. LoadScene remembers the target
 * and shows the child lock with nine answer handlers. The handler whose digit equals numberLeft +
 * numberRight loads the remembered scene, and every handler closes the puzzle. Inside the Settings
 * scene the puzzle is skipped and the target loads at once. The name LastScene returns to the
 * scene recorded in SettingsManager.lastScene.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;


public class MenuController : MonoBehaviour
{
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

    /// <summary>
    /// Target held between LoadScene and the answer handler. Each new request overwrites it, so
    /// only the latest press is loaded.
    /// </summary>
    private string nameOfScene;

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
        if(SceneManager.GetActiveScene().name == "Settings")
        {
            ChildUnlockedCall(sceneName);
        }
        else
        {
            nameOfScene = sceneName;

            modalPanel.Choice(myOneAction, myTwoAction, myThreeAction, myFourAction, myFiveAction, mySixAction, mySevenAction, myEightAction, myNineAction);
        }
    }

    /// <summary>
    /// The puzzle passes when the two shown numbers add up to this handler's digit; for example, 2
    /// + 3 passes only in FiveFunction. On a match the remembered scene loads. The panel closes in
    /// every case, so a wrong answer just dismisses it.
    /// </summary>
    void OneFunction()
    {
        if (modalPanel.numberLeft + modalPanel.numberRight == 1)
        {
            ChildUnlockedCall(nameOfScene);
        }

        modalPanel.ClosePanel();
    }

    void TwoFunction()
    {
        if (modalPanel.numberLeft + modalPanel.numberRight == 2)
        {
            ChildUnlockedCall(nameOfScene);
        }

        modalPanel.ClosePanel();
    }

    void ThreeFunction()
    {

        if (modalPanel.numberLeft + modalPanel.numberRight == 3)
        {
            ChildUnlockedCall(nameOfScene);
        }

        modalPanel.ClosePanel();
    }

    void FourFunction()
    {

        if (modalPanel.numberLeft + modalPanel.numberRight == 4)
        {
            ChildUnlockedCall(nameOfScene);
        }

        modalPanel.ClosePanel();
    }

    void FiveFunction()
    {

        if (modalPanel.numberLeft + modalPanel.numberRight == 5)
        {
            ChildUnlockedCall(nameOfScene);
        }

        modalPanel.ClosePanel();
    }

    void SixFunction()
    {
        if (modalPanel.numberLeft + modalPanel.numberRight == 6)
        {
            ChildUnlockedCall(nameOfScene);
        }

        modalPanel.ClosePanel();
    }

    void SevenFunction()
    {
        if (modalPanel.numberLeft + modalPanel.numberRight == 7)
        {
            ChildUnlockedCall(nameOfScene);
        }

        modalPanel.ClosePanel();
    }

    void EightFunction()
    {

        if (modalPanel.numberLeft + modalPanel.numberRight == 8)
        {
            ChildUnlockedCall(nameOfScene);
        }

        modalPanel.ClosePanel();
    }

    void NineFunction()
    {

        if (modalPanel.numberLeft + modalPanel.numberRight == 9)
        {
            ChildUnlockedCall(nameOfScene);            
        }

        modalPanel.ClosePanel();
    }

    /// <summary>
    /// Forces a garbage collection before switching. Single mode unloads the currently open scenes.
    /// </summary>
    void ChildUnlockedCall(string sceneName)
    {
        GC.Collect();

        //if back button is pressed, it should redirectget the name of the last scene played
        if (sceneName == "LastScene")
        {
            SceneManager.LoadScene(SettingsManager.Instance.lastScene, LoadSceneMode.Single);
        }
        else
        {
            SceneManager.LoadScene(sceneName, LoadSceneMode.Single);
        }
    }

}
