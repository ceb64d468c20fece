/*
 * Spawns a LepriconView under this object and moves it along each configured path in turn.
 * StartGenerate loops forever: remove the previous instance, wait delay seconds, spawn, then run
 * the path sequence. StartQueue runs one quicker cycle with a fifth of the delay, waits the full
 * delay, then hands over to StartGenerate. Every start and stop method first stops all coroutines
 * on this component, so only one cycle runs at a time.
 */
using System.Collections;
using UnityEngine;

public class LepriconGenerator : Generator
{
    [SerializeField] private LepriconView lepriconPrefab;
    [SerializeField] private LepriconPath[] lepriconPath;
    [SerializeField] private float delay;

    private LepriconView lepricon;

    public override void StartGenerate()
    {
        StopAllCoroutines();
        IEnumerator routine = GenerateRoutine();
        StartCoroutine(routine);
    }

    public override void StopGenerate()
    {
        StopAllCoroutines();
    }

    public override void StartQueue()
    {
        StopAllCoroutines();
        IEnumerator routine = QueueRoutine();
        StartCoroutine(routine);
    }

    public override void StopQueue()
    {
        StopAllCoroutines();
    }

    private IEnumerator QueueRoutine()
    {
        RemoveLepricon();
        yield return new WaitForSeconds(delay / 5f);
        CreateLepricon();
        IEnumerator routine = MoveRoutine();
        yield return StartCoroutine(routine);
        yield return new WaitForSeconds(delay);
        StartGenerate();
    }

    private IEnumerator GenerateRoutine()
    {
        while (true)
        {
            RemoveLepricon();
            yield return new WaitForSeconds(delay);
            CreateLepricon();
            IEnumerator routine = MoveRoutine();
            yield return StartCoroutine(routine);
        }
    }

    private IEnumerator MoveRoutine()
    {
        foreach (LepriconPath path in lepriconPath)
        {
            float value = 0;
            Vector3 from = path.Start.position;
            Vector3 to = path.End.position;
            Vector3 delta = to - from;
            float speed = path.Speed;
            float distance = delta.magnitude;
            float duration = distance / speed;
            AnimationCurve curve = path.Curve;

            while (value < 1f)
            {
                // Progress advances by frame time over the path's duration, which is distance over
                // speed. For example, 200 units at speed 100 takes 2 s. The last frame can push
                // progress past 1, so the curve is evaluated slightly beyond its end. A speed of
                // zero makes the duration infinite, so progress never advances.
                value += Time.deltaTime / duration;
                float lerp = curve.Evaluate(value);
                Vector3 position = from + (delta * lerp);
                lepricon.transform.position = position;
                yield return null;
            }
        }
    }

    private void CreateLepricon()
    {
        lepricon = Instantiate(lepriconPrefab);
        lepricon.transform.SetParent(transform, false);
    }

    private void RemoveLepricon()
    {
        // Nothing to remove before the first spawn.
        if (lepricon != null)
        {
            Destroy(lepricon.gameObject);
        }
    }
}
