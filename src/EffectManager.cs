/*
 * Plays particle effects through static calls that all go to one lazily created instance, spawned
 * from a prefab in Resources if none is set yet. Its Awake sorts its first three children into
 * dust, fireworks and confetti systems. Named effects reuse the dust systems in turn: each call
 * moves one to the requested spot and gives its renderer a material looked up by name among the
 * particle materials loaded from Resources.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// creates efects
/// </summary>
public class EffectManager : MonoBehaviourManager
{
    private static EffectManager instance;
    public ParticleSystem[] FireworksParticleSystems;
    public ParticleSystem[] DustParticleSystems;
    public ParticleSystem[] ConfettiParticleSystems;
    public Renderer[] DustRenderers;
    public Material[] Materials;
    public int DustAmount = 15;
    private Dictionary<string, Material> materialsDictionary = new Dictionary<string, Material>();
    private int freeIndex = 0;

    /// <summary>
    /// Materials load on the first access once an instance exists; if the folder yields none, the
    /// count stays zero and loading is retried on every access.
    /// </summary>
    private static EffectManager Instance
    {
        get
        {
            if (instance == null)
            {
                var ePrefab = Resources.Load("Managers/EffectManager") as GameObject;
                var go = (GameObject)Instantiate(ePrefab, Vector3.zero, Quaternion.identity);
                instance = go.GetComponent<EffectManager>();
            }

            if (instance.materialsDictionary.Count == 0)
            {
                instance.LoadEffects();
            }

            return instance;
        }
    }

    private void LoadEffects()
    {
        Materials = Resources.LoadAll<Material>(HardcodedStrings.ResourcesFolders.Particles.ToString());
        foreach (var material in Materials)
        {
            // Add throws if two loaded materials share a name, because names are the lookup keys.
            materialsDictionary.Add(material.name, material);
        }
    }

    public static void PlayEffect(HardcodedStrings.Effects effect, Vector3 location)
    {
        Instance.PlayVisualEffect(effect, location);
    }

    public static void PlayFireworks()
    {
        foreach (var effect in Instance.FireworksParticleSystems)
        {
            effect.Emit(Instance.DustAmount);
        }
    }

    public static void PlayConfetti()
    {
        foreach (var effect in Instance.ConfettiParticleSystems)
        {
            effect.Emit(30);
        }
    }

    public void Awake()
    {
        if (EffectManager.instance != null && EffectManager.instance != this)
        {
            Debug.LogError("There is a EffectManager Duplicate");
            GameObject.Destroy(this.gameObject);
            this.enabled = false;
        }
        else
        {
            EffectManager.instance = this;
        }

        // Child order in the prefab matters: child 0 holds the dust systems and their renderers,
        // child 1 the fireworks and child 2 the confetti.
        DustParticleSystems = transform.GetChild(0).GetComponentsInChildren<ParticleSystem>();
        DustRenderers = transform.GetChild(0).GetComponentsInChildren<Renderer>();

        FireworksParticleSystems = transform.GetChild(1).GetComponentsInChildren<ParticleSystem>();
        ConfettiParticleSystems = transform.GetChild(2).GetComponentsInChildren<ParticleSystem>();
    }

    void PlayVisualEffect(HardcodedStrings.Effects effectName, Vector3 location)
    {
        // The effect enum's text is the material key, so an effect plays only if a loaded material
        // has exactly that name; otherwise the call only writes a log.
        if (materialsDictionary.ContainsKey(effectName.ToString()))
        {
            var index = GetFreeParticlesIndex();
            DustParticleSystems[index].transform.position = location;
            DustRenderers[index].material = materialsDictionary[effectName.ToString()];
            DustParticleSystems[index].Emit(4);
        }
        else
        {
            Debug.Log(effectName + " not Found.");
        }
    }

    private int GetFreeParticlesIndex()
    {
        // Round-robin pick that increments before returning: with three dust renderers, successive
        // calls yield 1, 2, 0, 1, so the first effect uses index 1.
        freeIndex++;
        // This bounds against DustRenderers while callers also index DustParticleSystems, so the two
        // arrays are assumed to be the same length.
        if (freeIndex >= DustRenderers.Length)
        {
            freeIndex = 0;
        }
        return freeIndex;
    }

    public static void ChangeSmokeColor(Color currentSmokeColor)
    {
        foreach (var particle in Instance.DustParticleSystems)
        {
            particle.startColor = currentSmokeColor;
        }
    }
}
