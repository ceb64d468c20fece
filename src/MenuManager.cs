/*
 * Scene root that starts the injection context only when its active flag is set and exposes itself
 * through the static Instance. After injection it instantiates every menu prefab in a grid,
 * registers each with the menu controller, spawns tool objects, and opens the start menus one at a
 * time. Escape is routed to the back handler of the topmost open menu.
 */
using strange.extensions.injector.api;
using strange.extensions.context.impl;
using UnityEngine;
using System.Collections;

public class MenuManager : ContextView
{
    public static MenuManager Instance {get; private set;}

    [SerializeField]
    [Header("Composition")]
    private bool active;

    [Header("Tools")]
    [SerializeField]
    private GameObject[] tools;

	[Header("Menu")]
    [SerializeField]
    private Menu[] menus;
    
	[SerializeField]
	private MenuState[] states;
		
    [SerializeField]
    private float padding;
    
    [SerializeField]
    [Header("Grid")]
    private int columns;
	
    [SerializeField]
    private float spacing;
    
    [Inject]
    public IMenuData MenuData { get; set; }
    
    [Inject]
    public IMenuCommand MenuCommand { get; set; }
    
    private void Start()
    {
        if (active)
        {
            Instance = this;

			Application.targetFrameRate = 60;
			Application.runInBackground = true;

            context = new GameContext(this, true);
            context.Start();
        }
    }
    
    private void Update()
    {
        // On Android, Unity reports the back button as KeyCode.Escape.
        if (active && Input.GetKeyDown(KeyCode.Escape))
        {
            IMenu menu = MenuData.GetMenu();
            if (menu != null)
            {
                menu.BackButton();
            }
        }
    }
    
    [PostConstruct]
    public void PostConstruct()
    {
        Load();
        LoadTools();
        LoadState();
    }
    
    private void Load()
    {
        int length = menus.Length;
        
        for (int i = 0; i < length; i++)
        {
            Menu menuPrefab = menus[i];
            Menu menu = Object.Instantiate(menuPrefab);
            menu.transform.SetParent(transform, false);
            // Grid position example: with 3 columns and spacing 10, the fifth menu (i = 4) goes to
            // x 10, y -10.
            menu.transform.position = new Vector3((i % columns) * spacing, -(i / columns) * spacing);

            // Registration is keyed by the menu's State, so two prefabs with the same State leave
            // only the later one registered.
            MenuCommand.RegisterMenu(menu.State, menu);
        }
    }

	private void LoadTools()
	{
        foreach (GameObject tool in tools)
        {
            GameObject obj = Instantiate(tool);
            // Copying the prefab name drops the "(Clone)" suffix Unity adds to instantiated
            // objects.
            obj.name = tool.name;
        }
    }

    private void LoadState()
    {
        IEnumerator routine = StateRoutine();
        StartCoroutine(routine);
    }
    
    /// <summary>
    /// States are displayed additively in array order, with a wait of padding seconds after each
    /// one, including the last.
    /// </summary>
    private IEnumerator StateRoutine()
    {
        foreach (MenuState state in states)
        {
            DisplayAdditive(state);
            yield return new WaitForSeconds(padding);
        }
    }
    
    public void DisplayAdditive(MenuState state)
    {
        MenuCommand.Display(state, false);
    }
    
    public void DisplayExclusive(MenuState state)
    {
        MenuCommand.Display(state, true);
    }
    
    public void Close(MenuState state)
    {
        MenuCommand.Close(state);
    }

    public Menu[] GetMenus()
    {
        return menus;
    }
    
    /// <summary>
    /// Searches the child transforms at runtime rather than the prefab array, and returns the first
    /// instance whose State matches, or null.
    /// </summary>
    public Menu GetMenu(MenuState state)
    {
        foreach (Transform child in transform)
        {
            Menu menu = child.GetComponent<Menu>();
            if (menu.State == state) {
                return menu;
            }
        }
        
        return null;
    }

	public void Instantiate()
	{
		
	}
	
	public void Instantiate(Menu menuPrefab)
	{
		
	}

	public void Reposition()
	{
		
	}

	public void Register()
	{
		
	}
	
	public void Apply()
	{

	}

	public void Remove()
	{

	}
	
	public void Remove(MenuState state)
	{
		
	}
}
