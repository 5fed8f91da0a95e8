/*
 * Tints a renderer's material to mirror its machine's state: white when normal, yellow while it
 * needs repair, red when broken and green once repaired.
 */
using UnityEngine;

public class MachineGroundOrWall : MonoBehaviour
{

    Color normalColor = Color.white;
    Color brokenColor = Color.red;
    Color repairedColor = Color.green;
    Color needRepairColor = Color.yellow;

    private Material material;

    public void Init()
    {
        // Renderer.material gives this object its own material instance, so tinting one wall does
        // not recolor other objects that share the asset.
        this.material = GetComponent<Renderer>().material;

        // Normal is applied right away, so the tint is set before the first state change arrives.
        this.UpdateColor(Machine.MachineState.Normal);
    }

    private void UpdateColor(Machine.MachineState state)
    {
        switch (state)
        {
            case Machine.MachineState.Normal:
                this.material.SetColor("_ColorTint", normalColor);
                break;
            case Machine.MachineState.Broken:
                this.material.SetColor("_ColorTint", brokenColor);
                break;
            case Machine.MachineState.Repaired:
                this.material.SetColor("_ColorTint", repairedColor);
                break;
            case Machine.MachineState.NeedRepair:
                this.material.SetColor("_ColorTint", needRepairColor);
                break;
        }
    }

    public void MachineStateChanged(Machine.MachineState currentState)
    {
        UpdateColor(currentState);
    }
}
