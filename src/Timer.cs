/*
 * Shows a machine's repair percentage on a colored badge. The machine's state decides whether the
 * badge is visible and sets its base color. Each level update then recolors it by threshold and
 * plays a warning sound once each time the level dips below 20.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    [SerializeField] CanvasGroup canvasGroup;
    [SerializeField] Image bgImage;
    [SerializeField] TextMeshProUGUI timerText;

    private Color brokenColor = Color.red;
    private Color repairedColor = Color.green;
    private Color needRepairColor = Color.yellow;
    private Color warningColor = new Color(1f, 0.64f, 0f);

    private bool needRepairSoundPlayed;

    public void Init()
    {
        this.UpdateState(Machine.MachineState.Normal);
    }

    public void UpdateState(Machine.MachineState state)
    {
        switch (state)
        {
            case Machine.MachineState.Normal:
                canvasGroup.alpha = 0;
                break;
            case Machine.MachineState.Broken:
                canvasGroup.alpha = 1;
                bgImage.color = brokenColor;
                this.UpdateReparationValue(0);
                break;
            case Machine.MachineState.NeedRepair:
                canvasGroup.alpha = 1;
                bgImage.color = needRepairColor;
                break;
            case Machine.MachineState.Repaired:
                canvasGroup.alpha = 1;
                bgImage.color = repairedColor;
                this.UpdateReparationValue(100);
                break;
        }
    }

    public void UpdateReparationValue(float value)
    {
        // The level is truncated, so 19.9 shows as 19%.
        this.timerText.SetText((int)value + "%");

        // Levels below 10 turn red, and levels from 10 up to 20 turn orange. From 20 up the
        // current color stays, such as the yellow set on entering NeedRepair.
        if (value < 10)
        {
            this.bgImage.color = this.brokenColor;
        }
        else if (value < 20)
        {
            this.bgImage.color = this.warningColor;

            if (!this.needRepairSoundPlayed) {
                this.needRepairSoundPlayed = true;
                Framework.GM.Get<AudioManager>().PlaySound("needRepair");
            }
        } else if ( value > 50) {
            this.needRepairSoundPlayed = false;
        }


    }
}
