/*
 * Shows or hides a modal panel through its CanvasGroup and tells the MenuManager to send input to
 * it while it is open. Display registers the panel before making it visible. Hide makes it
 * invisible and then unregisters it, so the menu gets its own selection back. While the panel is
 * registered, any confirm input closes it and selection input does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using Framework;
using UnityEngine.InputSystem;

[RequireComponent(typeof(CanvasGroup))]
[RequireComponent(typeof(Button))]
public class PanelCanvasGroup : MonoBehaviour
{
    [SerializeField] MenuManager menuManager;
    [SerializeField] private bool disableByDefault = true; 
    [SerializeField] private string soundToPlay = ""; 

    private CanvasGroup canvasGroup;
    private bool displayed;

    void Awake()
    {
        this.canvasGroup = GetComponent<CanvasGroup>();

        // The starting visibility is applied in Awake, so it is set before any input can arrive.
        this.displayed = !this.disableByDefault;

        this.UpdateView();
    }

    /// <summary>
    /// Alpha, interactable and blocksRaycasts change together, so a hidden panel neither shows nor
    /// catches clicks.
    /// </summary>
    void UpdateView() {
        if (this.displayed) {
            this.canvasGroup.alpha = 1;
            this.canvasGroup.interactable = true;
            this.canvasGroup.blocksRaycasts = true;
        } else {
            this.canvasGroup.alpha = 0;
            this.canvasGroup.interactable = false;
            this.canvasGroup.blocksRaycasts = false;
        }
    }

    public void Hide() {
        this.displayed = false;
        this.UpdateView();

        if (!string.IsNullOrEmpty(this.soundToPlay)) {
            GM.Get<AudioManager>().PlaySound(this.soundToPlay);
        }

        this.menuManager.BlockWithPanelCanvasGroup(null);
    }

    public void Display() {
        menuManager.BlockWithPanelCanvasGroup(this);

        this.displayed = true;
        this.UpdateView();


        if (!string.IsNullOrEmpty(this.soundToPlay))
        {
            GM.Get<AudioManager>().PlaySound(this.soundToPlay);
        }

    }

    public void OnValid(InputAction.CallbackContext context)
    {
        this.Hide();
    
    }

    public void OnChangeSelection(InputAction.CallbackContext context)
    {
    }

}
