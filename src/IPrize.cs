/*
 * Prize contracts: a command to open it, queries of its title, icon, progress, contents and candy
 * requirement, and an open event.
 */
using UnityEngine;

public interface IPrizeCommand {
	void Open();
}

public interface IPrizeData {
	string GetTitle();
	Sprite GetIcon();
	int GetProgress();
	int GetTarget();
	string GetPrizeType();
	string GetPrizeName();
	int GetPrizeCount();
	int GetRequireCandy();
	bool CheckPrize();
	bool CheckMoney();
	bool CheckCharacter();
}

public interface IPrizeListener {
	event Event onOpen;
}
