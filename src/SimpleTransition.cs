/*
 * Post-processes the camera image through a transition material, setting its _Cutoff from the
 * Cutoff field each frame. With no material set, the image is copied unchanged.
 */
using UnityEngine;

public class SimpleTransition : MonoBehaviour
{
    public Texture TransitionTexture;
    [Range(0, 1)] public float Cutoff;
    public Material TransitionMaterial;
    
    /// <summary>
    /// The transition texture is bound only once, in Awake, so changing TransitionTexture later has
    /// no effect.
    /// </summary>
    private void Awake() {
        if (TransitionMaterial != null && TransitionTexture != null) {
            TransitionMaterial.SetTexture("_TransitionTex", TransitionTexture);
        }
    }

    private void OnRenderImage(RenderTexture src, RenderTexture dst) {
        if (TransitionMaterial != null) {
            TransitionMaterial.SetFloat("_Cutoff", Cutoff);
            Graphics.Blit(src, dst, TransitionMaterial);
        } else {
            Graphics.Blit(src, dst);
        }
    }
}
