/*
 * Steps through a list of intro canvases, showing only the current one by setting alpha. Both the
 * confirm and the selection-change callbacks move forward. When the index wraps past the last
 * canvas back to zero, the intro fades to the next scene instead of showing the first canvas
 * again. Input is ignored while a fade is running.
 */
using System;
using System.Collections.Generic;
using Framework;
using UnityEngine;
using UnityEngine.InputSystem;

public class IntroManager : MonoBehaviour
{
    [SerializeField] private string nextScene = "Menu";
    [SerializeField] private Color fadingColor = Color.black;
    [SerializeField] private float fadingTime = 1;
    [SerializeField] List<CanvasGroup> uiCanvas;
    [SerializeField] private string sceneQuitSound = "";
    [SerializeField] private string canvasChangeSound = "selectionChange";

    private int currentSelectionIndex = -1;

    void Start()
    {
        currentSelectionIndex = 0;
        UpdateCurrentElement();
    }

    void UpdateCurrentElement()
    {
        foreach(CanvasGroup oneUI in uiCanvas) {
            oneUI.alpha = 0;
        }
        // This needs a non-empty list: Start sets the index to 0, so an empty list throws here.
        uiCanvas[currentSelectionIndex].alpha = 1;
    }

    void NextCurrentElement()
    {
        this.currentSelectionIndex++;
        if (this.currentSelectionIndex >= this.uiCanvas.Count)
        {
            this.currentSelectionIndex = 0;

        }
    }

    private void PreviousCurrentElement()
    {
        this.currentSelectionIndex--;
        if (this.currentSelectionIndex < 0)
        {
            this.currentSelectionIndex = this.uiCanvas.Count - 1;
        }

    }

    public void OnValid(InputAction.CallbackContext context)
    {
        if( !context.performed) {
            return;
        }

        GoToNextCanvas();
    }

    public void OnChangeSelection(InputAction.CallbackContext context)
    {
        if( !context.performed) {
            return;
        }

        GoToNextCanvas();
    }

    public void GoToNextCanvas()
    {
        if( Initiate.IsFading()) {
            return;
        }

        this.NextCurrentElement();

        // Index 0 right after advancing means the last canvas was just passed. For example, with
        // three canvases the index goes 2 → 0, and the scene quits.
        if (this.currentSelectionIndex == 0 ) {
            this.QuitScene();
        } else {
            if (!string.IsNullOrEmpty(this.canvasChangeSound))
            {
                GM.Get<AudioManager>().PlaySound(this.canvasChangeSound);
            }
            this.UpdateCurrentElement();
        }

    }
     /// <summary>
     /// The quit sound starts before the fade begins; an empty sound name skips it.
     /// </summary>
     public void QuitScene() {
        if (!string.IsNullOrEmpty(this.sceneQuitSound))
        {
            GM.Get<AudioManager>().PlaySound(this.sceneQuitSound);
        }
        Initiate.Fade(this.nextScene, this.fadingColor, this.fadingTime);
    }
    
}
