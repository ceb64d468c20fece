/*
 * Gift contracts: a command to open the gift, queries of its contents, progress and requirements,
 * and an open event.
 */
using UnityEngine;

public interface IGiftCommand {
	void Open();
}

public interface IGiftData {
	string GetGiftName();
	int GetGiftCount();
	string GetGiftType();
	string GetTitle();
	Sprite GetIcon();
	int GetMultiplier();
	int GetProgress();
	int GetTarget();
	int GetRequireScore();
	bool CheckGift();
	bool CheckMoney();
	bool CheckCharacter();
}

public interface IGiftListener {
	event Event onOpen;
}
