/*
 * Supplies starting values: a candy amount, default character and location strings, and a string
 * array of characters, all as read-only getters.
 */
using UnityEngine;

public class PlayerConfig : ScriptableObject
{
    [SerializeField] private int defaultCandy;
    [SerializeField] private string defaultCharacter;
    [SerializeField] private string defaultLocation;
    [SerializeField] private string[] characters;

    public int DefaultCandy => defaultCandy;
    public string DefaultCharacter => defaultCharacter;
    public string DefaultLocation => defaultLocation;
    public string[] Characters => characters;
}
