/*
 * Creates one environment piece from a random prefab and resizes it before returning it.
 */
using UnityEngine;

public class EnviromentGenerator : Generator<EnviromentView> {
    public override EnviromentView Generate() {
        // The integer Random.Range excludes its maximum, so every prefab index can be rolled.
        int roll = Random.Range(0, prefabs.Count);
        EnviromentView prefab = prefabs[roll];
        EnviromentView item = Instantiate(prefab);
        item.Resize();
        return item;
    }
}
