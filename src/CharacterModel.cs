/*
 * Serializable pair of one character ID and a list of IDs; the constructor gives new instances an
 * empty list rather than null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CharacterModel
{
    public string characterID;
    public List<string> characterIDs;

    public CharacterModel()
    {
        this.characterIDs = new List<string>();
    }
}
