/*
 * Animates the Image by swapping its sprite through the sequence at frameRate frames per second,
 * starting at startFrame and wrapping to the first sprite after the last. Enabling starts the loop
 * and disabling stops it; Awake caches the Image first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImageSequence : MonoBehaviour 
{
    [SerializeField]
    private float frameRate;
    [SerializeField]
    private int startFrame;
    [SerializeField]
    private Sprite[] sequence;

    private Image image;

    private void Awake()
    {
        image = GetComponent<Image>();
    }

    private void OnEnable()
    {
        var routine = SequenceRoutine();
        StartCoroutine(routine);
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private IEnumerator SequenceRoutine()
    {
        // A startFrame at or past the array end falls back to the first sprite.
        var frame = startFrame;
        while (true)
        {
            // Loop sequence
            if (frame >= sequence.Length)
                frame = 0;

            // Each sprite appears after its wait, so frameRate 10 shows one every 0.1 seconds.
            yield return new WaitForSeconds(1 / frameRate);

            image.sprite = sequence[frame];
            ++frame;
        }
    }

    [ContextMenu("Sort")]
    public void Sort()
    {
        // Orders sprites by their asset names.
        Array.Sort(sequence, Compare);
    }

    private int Compare(Sprite x, Sprite y)
    {
        return x.name.CompareTo(y.name);
    }
}
