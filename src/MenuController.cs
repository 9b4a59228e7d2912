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

    /// <summary>
    /// Target held between LoadScene and the answer handler. Each new request overwrites it, so
    /// only the latest press is loaded.
    /// </summary>
    private string nameOfScene;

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
        if(SceneManager.GetActiveScene().name == "Settings")
        {
            ChildUnlockedCall(sceneName);
        }
        else
        {
            nameOfScene = sceneName;

            modalChildLock.Choice(myOneAction, myTwoAction, myThreeAction, myFourAction, myFiveAction, mySixAction, mySevenAction, myEightAction, myNineAction);
        }
    }

    /// <summary>
    /// The puzzle passes when the two shown numbers add up to this handler's digit; for example, 2
    /// + 3 passes only in FiveFunction. On a match the remembered scene loads. The panel closes in
    /// every case, so a wrong answer just dismisses it.
    /// </summary>
    void OneFunction()
    {
        if (modalChildLock.numberLeft + modalChildLock.numberRight == 1)
        {
            ChildUnlockedCall(nameOfScene);
        }

        modalChildLock.ClosePanel();
    }

    void TwoFunction()
    {
        if (modalChildLock.numberLeft + modalChildLock.numberRight == 2)
        {
            ChildUnlockedCall(nameOfScene);
        }

        modalChildLock.ClosePanel();
    }

    void ThreeFunction()
    {

        if (modalChildLock.numberLeft + modalChildLock.numberRight == 3)
        {
            ChildUnlockedCall(nameOfScene);
        }

        modalChildLock.ClosePanel();
    }

    void FourFunction()
    {

        if (modalChildLock.numberLeft + modalChildLock.numberRight == 4)
        {
            ChildUnlockedCall(nameOfScene);
        }

        modalChildLock.ClosePanel();
    }

    void FiveFunction()
    {

        if (modalChildLock.numberLeft + modalChildLock.numberRight == 5)
        {
            ChildUnlockedCall(nameOfScene);
        }

        modalChildLock.ClosePanel();
    }

    void SixFunction()
    {
        if (modalChildLock.numberLeft + modalChildLock.numberRight == 6)
        {
            ChildUnlockedCall(nameOfScene);
        }

        modalChildLock.ClosePanel();
    }

    void SevenFunction()
    {
        if (modalChildLock.numberLeft + modalChildLock.numberRight == 7)
        {
            ChildUnlockedCall(nameOfScene);
        }

        modalChildLock.ClosePanel();
    }

    void EightFunction()
    {

        if (modalChildLock.numberLeft + modalChildLock.numberRight == 8)
        {
            ChildUnlockedCall(nameOfScene);
        }

        modalChildLock.ClosePanel();
    }

    void NineFunction()
    {

        if (modalChildLock.numberLeft + modalChildLock.numberRight == 9)
        {
            ChildUnlockedCall(nameOfScene);            
        }

        modalChildLock.ClosePanel();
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
