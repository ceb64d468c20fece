/*
 * Base class for every menu screen. Each one needs a Canvas, a CanvasScaler and an Animator, plus
 * a child camera whose depth the menu controller sets for stacking. Display and close run as
 * coroutines that fire an animator trigger, wait for the optional delay, animation length and
 * padding, toggle the camera and raycaster, and invoke the inspector events. The callback versions
 * call back at the end, which the menu controller uses to run its next queued transition.
 * Subclasses override the back-button, display and close hooks and use the protected helpers to
 * ask the controller to open or close menus.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(CanvasScaler))]
[RequireComponent(typeof(Canvas))]
[RequireComponent(typeof(Animator))]
public abstract class Menu : strange.extensions.mediation.impl.View, IMenu
{
	[System.Serializable]
	public class MenuEvent : UnityEvent {}

    [SerializeField]
    private bool alwaysOnTop;

	[Header("Animation")]
	[SerializeField]
	private bool displayAnimation;
	[SerializeField]
	private bool closeAnimation;

	[Header("Delay")]
	[SerializeField]
	private float displayDelay;
	[SerializeField]
	private float closeDelay;

	[Header("Padding")]
	[SerializeField]
	private float displayPadding;
	[SerializeField]
	private float closePadding;

    [SerializeField]
    protected MenuEvent onDisplay;
    [SerializeField]
    protected MenuEvent onClose;

	/// <summary>
	/// Found in Awake: the camera is searched in children and the raycaster only on this object, so
	/// both must exist before any display or close.
	/// </summary>
	private Camera cam;
    private Animator animator;
	private GraphicRaycaster raycaster;

	public abstract MenuState State { get; }
    
    void IMenu.SetDepth(int value)
    {
        cam.depth = value;
    }

    void IMenu.Display()
    {
        // Stopping all coroutines first means a display cancels any close still running on this
        // menu, and that close's callback is never called.
        StopAllCoroutines();
        IEnumerator display = DisplayRoutine();
        StartCoroutine(display);
    }
    
    void IMenu.Close()
    {
        StopAllCoroutines();
        IEnumerator close = CloseRoutine();
        StartCoroutine(close);
    }

    void IMenu.Display(UnityAction callback)
    {
        StopAllCoroutines();
        IEnumerator display = DisplayRoutine(callback);
        StartCoroutine(display);
    }
    
    void IMenu.Close(UnityAction callback)
    {
        StopAllCoroutines();
        IEnumerator close = CloseRoutine(callback);
        StartCoroutine(close);
    }
    
	void IMenu.BackButton()
    {
        OnBackButton();
    }

    [Inject]
    public IMenuCommand MenuCommand { get; set; }
    
    [Inject]
    public ISoundCommand SoundCommand { get; set; }

    [Inject]
    public IMusicCommand MusicCommand { get; set; }
    
    public bool AlwaysOnTop
    {
        get { return alwaysOnTop; }
    }

	private void Awake()
	{
		cam = GetComponentInChildren<Camera>();
		animator = GetComponent<Animator>();
		raycaster = GetComponent<GraphicRaycaster>();
	}
	
	/// <summary>
	/// Without a callback, the raycaster is enabled before the delay, so input works while the menu
	/// animates in. The callback version enables it only after the whole wait.
	/// </summary>
	private IEnumerator DisplayRoutine()
    {
        OnDisplay();

		EnableRaycaster();

		if (displayDelay > 0f)
		{
			yield return new WaitForSeconds(displayDelay);
		}
		
		animator.SetTrigger("Display");

        // Waiting one frame lets the animator act on the trigger, so the state info read below
        // reflects the triggered state.
        yield return null;

        EnableCamera();

		AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
		// The clip length counts only when displayAnimation is set. For example, a 0.5 s clip with
		// 0.1 s padding waits 0.6 s, or only 0.1 s when the flag is off.
		float length = displayAnimation ? state.length : 0f;
		float time = length + displayPadding;

		if (time > 0f)
		{
			yield return new WaitForSeconds(time);
		}
		
		onDisplay.Invoke();
    }
    
    private IEnumerator CloseRoutine()
    {
        OnClose();

		if (closeDelay > 0f)
		{
			yield return new WaitForSeconds(closeDelay);
		}
		
		animator.SetTrigger("Close");

        yield return null;

		// The raycaster is turned off one frame after the close trigger, so clicks stop at once.
		// The camera stays on until the wait ends.
		DisableRaycaster();
		
		AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
		float length = closeAnimation ? state.length : 0f;
		float time = length + closePadding;
		
		if (time > 0f)
		{
			yield return new WaitForSeconds(time);
		}
		
		DisableCamera();
		
		onClose.Invoke();
    }
    
    private IEnumerator DisplayRoutine(UnityAction callback)
    {
        OnDisplay();

		if (displayDelay > 0f)
		{
			yield return new WaitForSeconds(displayDelay);
		}
		
		animator.SetTrigger("Display");

        yield return null;
		
        EnableCamera();

		AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
		float length = displayAnimation ? state.length : 0f;
		float time = length + displayPadding;
		
		if (time > 0f)
		{
			yield return new WaitForSeconds(time);
		}

		EnableRaycaster();

		onDisplay.Invoke();
		callback();
    }
    
    private IEnumerator CloseRoutine(UnityAction callback)
    {
        OnClose();

		if (closeDelay > 0f)
		{
			yield return new WaitForSeconds(closeDelay);
		}
		
		animator.SetTrigger("Close");

        yield return null;

		DisableRaycaster();

		AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
		float length = closeAnimation ? state.length : 0f;
		float time = length + closePadding;

		if (time > 0f)
		{
			yield return new WaitForSeconds(time);
		}

        DisableCamera();
		
		onClose.Invoke();
		callback();
    }
    
    protected virtual void OnBackButton()
    {

    }
    
    protected virtual void OnDisplay()
    {

    }
    
    protected virtual void OnClose()
    {
        
    }
    
    protected void PlaySound(SoundState state)
    {
        SoundCommand.PlaySound(state);
    }
    
    /// <summary>
    /// Additive displays keep other menus open; exclusive ones close every open menu first. With
    /// transition true, the request is only queued and runs at the next ExecuteTransition.
    /// </summary>
    protected void DisplayAdditive(MenuState state)
    {
        MenuCommand.Display(state, false);
    }
    
    protected void DisplayAdditive(MenuState state, bool transition)
    {
        if (transition)
        {
            MenuCommand.DisplayTransition(state, false);
        }
        else
        {
            MenuCommand.Display(state, false);
        }
    }
    
    protected void DisplayExclusive(MenuState state)
    {
        MenuCommand.Display(state, true);
    }

    protected void DisplayExclusive(MenuState state, bool transition)
    {
        if (transition)
        {
            MenuCommand.DisplayTransition(state, true);
        }
        else
        {
            MenuCommand.Display(state, true);
        }
    }
    
    protected void Close(MenuState state)
    {
        MenuCommand.Close(state);
    }

    protected void Close(MenuState state, bool transition)
    {
        if (transition)
        {
            MenuCommand.CloseTransition(state);
        }
        else
        {
            MenuCommand.Close(state);
        }
    }

    protected void ExecuteTransition()
    {
        MenuCommand.ExecuteTransition();
    }

	protected void EnableRaycaster()
	{
		raycaster.enabled = true;
	}
	
	protected void DisableRaycaster()
	{
		raycaster.enabled = false;
	}
	
	protected void EnableCamera()
	{
		cam.enabled = true;
	}
	
	protected void DisableCamera()
	{
		cam.enabled = false;
	}
}
