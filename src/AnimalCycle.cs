/*
 * Spawns one model for each WatchModelData under a shared parent, shows one model at a time, and
 * plays a hit reaction when this object is clicked. Init runs once and builds the models. After
 * that, UpdateAnimal swaps the visible model by index, and ToggleBase steps through the bases and
 * moves the parent onto the matching marker. Each model gets its hit callback at spawn time: a
 * legacy Animation if it has one, else an Animator, else a warning. The _animating flag blocks new
 * clicks until that callback clears it.
 */
using System.Collections;
using System.Collections.Generic;
using ParseModule;
using UnityEngine;

public class AnimalCycle : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it can only be used after this component has awoken.
    /// </summary>
    public static AnimalCycle Instance;

    private GameObject[] animals;
    /// <summary>
    /// Hit callbacks, kept parallel to animals by index.
    /// </summary>
    private System.Action[] onHit;
    public GameObject[] bases;
    public GameObject[] baseMarkers;
    /// <summary>
    /// Shared index into bases and baseMarkers. It starts at zero, so Init places the parent on the
    /// first marker.
    /// </summary>
    private int baseIndex;

    public Transform animalParent;

    private int _index;
    /// <summary>
    /// True from a click until the chosen hit callback finishes. While it is true, OnMouseDown
    /// ignores clicks.
    /// </summary>
    private bool _animating;

    private void Awake()
    {
        Instance = this;
    }

    public void Init(List<WatchModelData> models, int startingIndex)
    {
        animals = new GameObject[models.Count];
        onHit = new System.Action[models.Count];
        _index = startingIndex;

        for (int i = 0; i < models.Count; ++i)
        {
            GameObject animal = Instantiate(AssetLibrary.Load<GameObject>(models[i].meshResource));
            AnimalBuilder abuilder = animal.GetComponent<AnimalBuilder>();
            // When the prefab carries an AnimalBuilder, the model it spawns is kept and the
            // builder's own instance is destroyed after reparenting. Otherwise the instance itself
            // is the model.
            GameObject model = abuilder == null ? animal : abuilder.SpawnAnimal(false);
            Debug.Log("watch model to load is: " + models[i]);
            model.transform.parent = animalParent;
            if (abuilder != null)
                Destroy(animal);
            model.transform.localPosition = Vector3.zero;
            model.transform.localEulerAngles = Vector3.zero;
            Animation anim = model.GetComponentInChildren<Animation>();
            if (anim != null)
            {
                // anim is declared inside the loop, so each lambda captures its own model's
                // component.
                onHit[i] = () =>
                {
                    PlayLegacyAnimation(anim);
                };
            }
            else
            {
                Animator mech = model.GetComponent<Animator>();
                if (mech != null)
                {
                    onHit[i] = () =>
                    {
                        PlayMecanimAnimation(mech);
                    };
                }
                else
                {
                    // Clears the flag at once, so clicks keep working on a model that has no
                    // animation.
                    onHit[i] = () =>
                    {
                        Debug.LogWarning("No animation for target, attach either a Animation or Animator component");
                        _animating = false;
                    };
                }
            }
            model.SetActive(false);
            // Uniform scale: a scale of 2 gives (2, 2, 2).
            model.transform.localScale = new Vector3(1, 1, 1) * models[i].scale;
            animals[i] = model;
        }

        // startingIndex must lie within 0 to models.Count - 1. An empty list fails here.
        animals[_index].SetActive(true);
        Transform marker = baseMarkers[baseIndex].transform;
        animalParent.localPosition = marker.localPosition;
        animalParent.localPosition = marker.localPosition;
    }

    public void UpdateAnimal(int index)
    {
        // The current model is hidden before the new one is shown, so passing the same index
        // leaves it visible.
        animals[_index].SetActive(false);
        animals[index].SetActive(true);
        _index = index;
    }

    public void ToggleBase()
    {
        bases[baseIndex].SetActive(false);
        baseIndex++;
        // Wraps around. With 3 bases the index goes 2 to 3 to 0. baseMarkers needs at least as
        // many entries as bases.
        baseIndex %= bases.Length;
        bases[baseIndex].SetActive(true);

        Transform marker = baseMarkers[baseIndex].transform;
        animalParent.localPosition = marker.localPosition;
        animalParent.localPosition = marker.localPosition;
    }

    /// <summary>
    /// Called by Unity only when this object has a collider.
    /// </summary>
    private void OnMouseDown()
    {
        Debug.Log("animal hit");
        if (_animating)
        {
            return;
        }

        _animating = true;
        if (onHit[_index] != null)
        {
            onHit[_index].Invoke();
        }
    }

    private void PlayMecanimAnimation(Animator animator)
    {
        // The Animator path clears the flag right after setting the trigger, so a second click can
        // fire "Hit" again at once.
        animator.SetTrigger("Hit");
        _animating = false;
    }

    private void PlayLegacyAnimation(Animation anim)
    {
        Debug.Log("About to play legacy animation");
        anim.CrossFade("Home");
        StartCoroutine(ResumeIdle(anim));
    }

    /// <summary>
    /// Polls once per frame until the "Home" clip stops, then crossfades to "Idle" and lets clicks
    /// through again.
    /// </summary>
    private IEnumerator ResumeIdle(Animation anim)
    {
        while (anim.isPlaying)
            yield return null;

        anim.CrossFade("Idle");
        _animating = false;
    }
}


/// <summary>
/// Holds a resource path passed to AssetLibrary.Load and a uniform scale factor.
/// </summary>
public class WatchModelData
{
    public string meshResource;
    public float scale;

    public WatchModelData(string mesh, float scale)
    {
        meshResource = mesh;
        this.scale = scale;
    }
}
