/*
 * Gives an environment element a random size on each Resize call, choosing width and height
 * independently between the serialized minimum and maximum.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class EnviromentView : MonoBehaviour
{
    [SerializeField]
    private Vector2 minSize;
    [SerializeField]
    private Vector2 maxSize;

    private RectTransform rectTransform;

    private void Awake()
    {
        this.rectTransform = this.GetComponent<RectTransform>();
    }

    public void Resize()
    {
        var x = Random.Range(this.minSize.x, this.maxSize.x);
        var y = Random.Range(this.minSize.y, this.maxSize.y);
        var size = new Vector2(x, y);

        this.rectTransform.sizeDelta = size;
    }
}
