/*
 * Each frame, turns the rope to point from this object to the target point and stretches its width
 * to match.
 */
using UnityEngine;

public class RopeView : MonoBehaviour
{
    [SerializeField] private RectTransform point;
    [SerializeField] private RectTransform rope;

    private void Update()
    {
        Vector3 start = transform.position;
        Vector3 end = point.position;
        Vector3 delta = end - start;
        float angle = Mathf.Atan2(delta.y, delta.x);
        float euler = angle * Mathf.Rad2Deg;
        rope.eulerAngles = new Vector3(0, 0, euler);
        // Atan2 gives the angle from the x axis in radians, and the width is ten times the
        // distance.
        rope.sizeDelta = new Vector2(delta.magnitude * 10f, rope.sizeDelta.y);
    }
}
