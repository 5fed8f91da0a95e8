/*
 * Drives a menu's selection through the EventSystem from stick or d-pad input. Up/down moves
 * through a wrapping list of UI elements, and confirm clicks the selected button. While a
 * PanelCanvasGroup is registered, both inputs go to that panel instead and the selection is parked
 * on this object. Input is dropped during a scene fade, and quitting waits a second after the quit
 * sound starts.
 */
using Framework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class MenuManager : MonoBehaviour
{

    [SerializeField] List<GameObject> uiElements;
    [SerializeField] private string applicationQuitSound = "";
    [SerializeField] private string selectionChangeSound = "selectionChange";

    private int currentSelectionIndex = -1;

    private PanelCanvasGroup panelCanvasGroup;

    /// <summary>
    /// Makes one held stick push move the selection only once. Only the input's canceled phase
    /// clears it.
    /// </summary>
    private bool waitForCancel = false;

    void Start()
    {
        this.currentSelectionIndex = 0;
        this.UpdateCurrentElement();
    }

    void UpdateCurrentElement()
    {
        EventSystem.current.SetSelectedGameObject(this.uiElements[this.currentSelectionIndex]);
    }

    void NextCurrentElement()
    {
        this.currentSelectionIndex++;
        if (this.currentSelectionIndex >= this.uiElements.Count)
        {
            this.currentSelectionIndex = 0;

        }

        this.UpdateCurrentElement();
    }

    private void PreviousCurrentElement()
    {
        this.currentSelectionIndex--;
        if (this.currentSelectionIndex < 0)
        {
            this.currentSelectionIndex = this.uiElements.Count - 1;
        }

        this.UpdateCurrentElement();
    }

    public void BlockWithPanelCanvasGroup(PanelCanvasGroup panel)
    {
        this.panelCanvasGroup = panel;

        if (null != panelCanvasGroup)
        {
            // Selecting this object takes focus off the menu buttons while the panel is shown.
            EventSystem.current.SetSelectedGameObject(gameObject);
        }
        else
        {
            // After a panel closes, the list selection comes back 0.1 s later through Invoke, not
            // within this call.
            this.Invoke(nameof(UpdateCurrentElement), 0.1f);
        }
    }

    public void OnValid(InputAction.CallbackContext context)
    {
        if (Initiate.IsFading())
        {
            return;
        }

        if( !context.performed) {
            return;
        }

        if (null != this.panelCanvasGroup)
        {
            this.panelCanvasGroup.OnValid(context);
        }
        else
        {
            // A selected object without a Button component is ignored.
            Button asButton = GetCurrentSelectedGameObject().GetComponent<Button>();
            if (null != asButton)
            {
                asButton.onClick.Invoke();
            }
        }
    }

    private GameObject GetCurrentSelectedGameObject()
    {
        // If the EventSystem has no current selection, the current list element is selected again
        // before it is read.
        if (EventSystem.current.currentSelectedGameObject == null)
        {
            this.UpdateCurrentElement();
        }
    

        return EventSystem.current.currentSelectedGameObject;
    }

    public void OnChangeSelection(InputAction.CallbackContext context)
    {
        if (Initiate.IsFading())
        {
            return;
        }

        if (context.performed)
        {
            if (!this.waitForCancel)
            {
                this.waitForCancel = true;

                if( null != this.panelCanvasGroup) {
                    this.panelCanvasGroup.OnChangeSelection(context);
                } else {
                    // No sound plays for a list of one element, where moving changes nothing.
                    if( this.uiElements.Count > 1 && !string.IsNullOrEmpty(this.selectionChangeSound)) {
                        GM.Get<AudioManager>().PlaySound(this.selectionChangeSound);
                    }
                    // Negative y (down) moves forward; any other value, including zero, moves
                    // back. For example, y = -1 at index 2 of 3 wraps to 0.
                    if (context.ReadValue<Vector2>().y < 0 )
                    {
                        this.NextCurrentElement();
                    }
                    else
                    {
                        this.PreviousCurrentElement();
                    }
                }

            }
        }
        else if (context.canceled)
        {
            this.waitForCancel = false;
        }

    }

    public void QuitGame()
    {
        if (!string.IsNullOrEmpty(this.applicationQuitSound))
        {
            GM.Get<AudioManager>().PlaySound(this.applicationQuitSound);
        }

        // Quitting is delayed by one second, which gives the quit sound time to play before
        // Application.Quit.
        this.Invoke(nameof(QuitGameInternal), 1.0f);

    }

    private void QuitGameInternal() {
        Application.Quit();
    }
}
