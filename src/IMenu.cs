/*
 * Menu contracts: IMenu is one screen that can be displayed, closed and sent a back press,
 * optionally with a completion callback. IMenuCommand registers menus by state and displays or
 * closes them directly or as transitions run by ExecuteTransition.
 */
using UnityEngine.Events;

public interface IMenu {
	MenuState State { get; }
	bool AlwaysOnTop { get; }
	void SetDepth(int value);
	void Display();
	void Display(UnityAction callback);
	void Close();
	void Close(UnityAction callback);
	void BackButton();
}

public interface IMenuCommand {
	void RegisterMenu(MenuState state, IMenu menu);
	void Display(MenuState state, bool exclude);
	void Close(MenuState state);
	void DisplayTransition(MenuState state, bool exclusive);
	void CloseTransition(MenuState state);
	void ExecuteTransition();
}

public interface IMenuData {
	IMenu GetMenu();
	MenuState GetState();
}

public interface IMenuListener {
	event Event onDisplay;
	event Event onClose;
}
