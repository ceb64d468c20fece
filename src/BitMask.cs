/*
 * Empty Unity PropertyAttribute used as a field marker; it holds no data.
 */
using UnityEngine;

public class BitMask : PropertyAttribute{}
