// Stand-in for UnityEngine's rendering, animation and audio: a Material keeps its properties by
// name, an Animator its layer weights and bools, and a played clip is written to the console.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }
    public class RenderTexture : Texture { }
    public class RuntimeAnimatorController : Object { }

    public class Material : Object
    {
        private Dictionary<string, object> properties = new Dictionary<string, object>();
        public void SetColor(string name, Color value) => this.properties[name] = value;
        public Color GetColor(string name) => this.properties.TryGetValue(name, out object v) ? (Color)v : Color.black;
        public void SetFloat(string name, float value) => this.properties[name] = value;
        public float GetFloat(string name) => this.properties.TryGetValue(name, out object v) ? (float)v : 0;
        public void SetTexture(string name, Texture value) => this.properties[name] = value;
        public Texture GetTexture(string name) => this.properties.TryGetValue(name, out object v) ? (Texture)v : null;
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
        public static void Blit(Texture source, RenderTexture dest) { }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; } = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class Animator : Behaviour
    {
        private Dictionary<int, float> weights = new Dictionary<int, float>();
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        /// <summary>The layers of the controller; the stand-in's controller holds none, so the scene sets it.</summary>
        public int layerCount { get; set; } = 1;
        public void SetLayerWeight(int layerIndex, float weight) => this.weights[layerIndex] = weight;
        public float GetLayerWeight(int layerIndex) => this.weights.GetValueOrDefault(layerIndex);
        public void SetBool(string name, bool value) => this.bools[name] = value;
        public bool GetBool(string name) => this.bools.GetValueOrDefault(name);
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Console.WriteLine("[sound] " + clip.name);
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}
