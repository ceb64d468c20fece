/*
 * Keeps the registry of menus and the ordered list of open menu states, and opens or closes menus
 * either at once or through a queue of transitions. Display skips unregistered or already open
 * states, optionally closes all menus first, then appends the state and restacks camera depths;
 * Close removes it. Queued transitions start only when ExecuteTransition is called. Each one
 * passes ExecuteTransition as the menu's completion callback, so the queue drains one finished
 * animation at a time.
 */
using strange.extensions.injector.api;
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// states runs from oldest to newest open menu; its last entry is the top menu returned by GetState
/// and GetMenu.
/// </summary>
public class MenuModel
{
    public LinkedList<MenuState> states;
    public Dictionary<MenuState, IMenu> menus;
	public Queue<TransitionData> transitions;
	
	public MenuModel()
	{
        states = new LinkedList<MenuState>();
        menus = new Dictionary<MenuState, IMenu>();
        transitions = new Queue<TransitionData>();
	}
}

/// <summary>
/// exclusive is set only by the three-argument constructor; close transitions leave it false.
/// </summary>
public class TransitionData
{
	private TransitionType type;
	private MenuState state;
	private bool exclusive;
	
	public TransitionData(TransitionType type, MenuState state)
	{
		this.type = type;
		this.state = state;
	}
	
	public TransitionData(TransitionType type, MenuState state, bool exclusive)
	{
		this.type = type;
		this.state =  state;
		this.exclusive = exclusive;
	}
	
	public TransitionType Type
	{
		get { return type; }
	}

    public MenuState State
    {
        get { return state; }
    }
    
    public bool Exclusive
    {
        get { return exclusive; }
    }
}

public class MenuController : IMenuData, IMenuCommand, IMenuListener
{
	private MenuModel menuModel;
	
	private Event displayEvent = () => {};
	private Event closeEvent = () => {};
	
	public event Event onDisplay
	{
		add { displayEvent += value; }
		remove { displayEvent -= value; }
	}
	
	public event Event onClose
	{
		add { closeEvent += value; }
		remove { closeEvent -= value; }
	}
    
    [PostConstruct]
    public void PostConstruct()
    {
        Load();
    }
    
    private void Load()
    {
        menuModel = new MenuModel();
    }
    
    public void RegisterMenu(MenuState state, IMenu menu)
    {
        menuModel.menus[state] = menu;
    }

    /// <summary>
    /// Displaying a state that is already open does nothing, not even moving it to the top, because
    /// CheckDisplay returns false.
    /// </summary>
    public void Display(MenuState state, bool exclude)
    {
        bool contains = CheckState(state);
        bool push = CheckDisplay(state);
        
        if (contains)
        {
            if (push)
            {
                if (exclude)
                {
                    CloseAll();
                }
                
                IMenu menu = GetMenu(state);
            
                menu.Display();
                PushState(state);
                
                displayEvent();
            }
        }
    }
    
    public void Close(MenuState state)
    {
        bool contains = CheckState(state);
        
        if (contains)
        {
            IMenu menu = GetMenu(state);
            
            menu.Close();
            PopState(state);
			
			closeEvent();
        }
    }

	public void DisplayTransition(MenuState state, bool exclusive)
	{
		TransitionData transition = new TransitionData(TransitionType.Display, state, exclusive);
		menuModel.transitions.Enqueue(transition);
	}
	
	public void CloseTransition(MenuState state)
	{
		TransitionData transition = new TransitionData(TransitionType.Close, state);
		menuModel.transitions.Enqueue(transition);
	}

	/// <summary>
	/// Unlike Display, this does not check whether the state is already open, so an open menu is
	/// displayed again and moved to the top.
	/// </summary>
	private void DisplayCallback(MenuState state, bool exclude)
	{
		bool contains = CheckState(state);
        
        if (contains)
        {
            if (exclude)
            {
                CloseAll();
            }
            
            IMenu menu = GetMenu(state);
			
			menu.Display(ExecuteTransition);
            PushState(state);
            
            displayEvent();
        }
	}
	
	private void CloseCallback(MenuState state)
	{
		bool contains = CheckState(state);
        
        if (contains)
        {
            IMenu menu = GetMenu(state);
			
			menu.Close(ExecuteTransition);
            PopState(state);
			
			closeEvent();
		}
	}

	/// <summary>
	/// With an empty queue nothing happens, which ends the chain of completion callbacks.
	/// </summary>
	public void ExecuteTransition()
	{
		bool transitionAvailable = HasTransitions();

		if (transitionAvailable)
		{	
			TransitionData data = GetTransition();
			
			TransitionType type = data.Type;
			MenuState state = data.State;
			bool exclusive = data.Exclusive;

			switch (type)
			{
				case TransitionType.Display:
					DisplayCallback(state, exclusive);
					break;
				case TransitionType.Close:
					CloseCallback(state);
					break;
			}
		}
	}

    /// <summary>
    /// Every open menu is closed directly and the list is cleared afterwards, so onClose fires once
    /// for the whole batch.
    /// </summary>
    private void CloseAll()
    {
        foreach (MenuState state in menuModel.states)
        {
            IMenu menu = GetMenu(state);
            menu.Close();
        }
        
        menuModel.states.Clear();
        
        closeEvent();
    }
    
    /// <summary>
    /// Depth is the position in the states list; always-on-top menus are offset by the count plus
    /// one. Example: with three open menus and the second always on top, the depths are 0, 5 and 2.
    /// </summary>
    private void RefreshDepth()
    {
        int index = 0;
        
        foreach (MenuState state in menuModel.states)
        {
            IMenu menu = GetMenu(state);

            if (menu.AlwaysOnTop)
            {
                int count = menuModel.states.Count + 1;
                menu.SetDepth(index + count);
            }
            else
            {
                menu.SetDepth(index);
            }

            index++;
        }
    }
    
    public IMenu GetMenu()
    {
        if (menuModel.states.Count > 0)
        {
            MenuState state = GetState();
            return GetMenu(state);
        }
        
        return null;
    }
    
    public MenuState GetState()
    {
        if (menuModel.states.Count > 0)
        {
            return menuModel.states.Last.Value;
        }
        
        // With no open menu, Main is returned as the default state, while GetMenu() returns null.
        return MenuState.Main;
    }
    
    private bool CheckState(MenuState state)
    {
        return menuModel.menus.ContainsKey(state);
    }
    
    private bool CheckDisplay(MenuState state)
    {
        return !menuModel.states.Contains(state);
    }
    
    private void PopState(MenuState state)
    {
        if (menuModel.states.Contains(state))
        {
            menuModel.states.Remove(state);
        }
        
        RefreshDepth();
    }

    /// <summary>
    /// Removing first keeps each state at most once, so pushing it again moves it to the top.
    /// </summary>
    private void PushState(MenuState state)
    {
        menuModel.states.Remove(state);
        menuModel.states.AddLast(state);
        
        RefreshDepth();
    }
    
    private IMenu GetMenu(MenuState state)
    {
        if (menuModel.menus.ContainsKey(state))
        {
            return menuModel.menus[state];
        }
        
        return null;
    }

	private bool HasTransitions()
	{
		return menuModel.transitions.Count > 0;
	}

	private TransitionData GetTransition()
	{
		return menuModel.transitions.Dequeue();
	}
}
