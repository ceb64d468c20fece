/*
 * Inspector-serialized settings for one movement leg: start and end transforms, speed in units per
 * second, and an easing curve that maps progress from 0 to 1 onto the fraction of the way
 * travelled.
 */
using System;
using UnityEngine;

[Serializable]
public struct LepriconPath
{
    [SerializeField] private RectTransform start;
    [SerializeField] private RectTransform end;
    [SerializeField] private float speed;
    [SerializeField] private AnimationCurve curve;

    public RectTransform Start
    {
        get
        {
            return start;
        }
    }

    public RectTransform End
    {
        get
        {
            return end;
        }
    }

    public float Speed
    {
        get
        {
            return speed;
        }
    }

    public AnimationCurve Curve
    {
        get
        {
            return curve;
        }
    }
}
