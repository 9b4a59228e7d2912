/*
 * The confirm panel: Choice shows it with an action for its Yes button. Yes runs that action and
 * closes the panel; No only closes it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ModalPanel : MonoBehaviour
{
    public Button yesButton;
    public Button noButton;
    public GameObject modalPanelObject;

    private static ModalPanel modalPanel;

    public static ModalPanel Instance()
    {
        if (!modalPanel)
        {
            modalPanel = FindObjectOfType(typeof(ModalPanel)) as ModalPanel;
        }

        return modalPanel;
    }

    public void Choice(UnityAction yesEvent)
    {
        modalPanelObject.SetActive(true);

        yesButton.onClick.RemoveAllListeners();
        yesButton.onClick.AddListener(yesEvent);
        yesButton.onClick.AddListener(ClosePanel);

        noButton.onClick.RemoveAllListeners();
        noButton.onClick.AddListener(ClosePanel);
    }

    void ClosePanel()
    {
        modalPanelObject.SetActive(false);
    }
}
