/*
 * Describes one location as an asset: an ID, a title, eight sprites, an array of Generator objects
 * and an InstallationView reference. Each is read through a getter with no setter.
 */
using UnityEngine;

public class LocationConfig : ScriptableObject
{
    [SerializeField] private string id;
    [SerializeField] private string title;
    [SerializeField] private Sprite sky;
    [SerializeField] private Sprite cloud;
    [SerializeField] private Sprite background;
    [SerializeField] private Sprite foreground;
    [SerializeField] private Sprite glow;
    [SerializeField] private Sprite ground;
    [SerializeField] private Sprite moon;
    [SerializeField] private Sprite halo;

    [SerializeField] private Generator[] generators;
    [SerializeField] private InstallationView installation;

    public string ID => id;
    public string Title => title;
    public Sprite Sky => sky;
    public Sprite Cloud => cloud;
    public Sprite Background => background;
    public Sprite Foreground => foreground;
    public Sprite Glow => glow;
    public Sprite Ground => ground;
    public Sprite Moon => moon;
    public Sprite Halo => halo;
    /// <summary>
    /// Generators returns the serialized array itself, so writes to its elements by callers change
    /// this asset.
    /// </summary>
    public Generator[] Generators => generators;
    public InstallationView Installation => installation;
}
