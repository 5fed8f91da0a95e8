/*
 * Shows one animator layer by giving it full weight and setting every other layer to zero. This
 * happens at start when enabled, and again whenever a new controller is assigned.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class LayerWeightAuto : MonoBehaviour
{
    [SerializeField] int layerIndexToDisplay = 0;
    [SerializeField] bool onStart = false;

    private Animator _animator;

    void Start()
    {
        this._animator = GetComponent<Animator>();
        if( this.onStart) 
        {
            this.UpdateWeight();
        }
    }

    void UpdateWeight()
    {
        this.SetCurrentLayerWeight(this.layerIndexToDisplay);
    }

    /// <summary>
    /// The chosen layer is set first and skipped in the loop, which leaves exactly one layer at
    /// weight 1. For example, index 2 of 4 layers gives 0, 0, 1, 0.
    /// </summary>
    void SetCurrentLayerWeight(int index)
    {
        this._animator.SetLayerWeight(index, 1);

        for (int i = 0; i < this._animator.layerCount; ++i)
        {
            if (i != index)
            {
                this._animator.SetLayerWeight(i, 0);
            }
        }
    }

    public void UpdateController(RuntimeAnimatorController newController)
    {
        // The animator is fetched again here because this can be called before Start has cached
        // it.
        this._animator = GetComponent<Animator>();   
        this._animator.runtimeAnimatorController = newController;

        this.UpdateWeight();
    }

    public void SetBool(string key, bool value)
    {
        this._animator.SetBool(key, value);
    }
}
