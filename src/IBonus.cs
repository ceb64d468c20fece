/*
 * Bonus contracts: commands to open a bonus and refresh its timer, data for its name, count,
 * cooldown and checks, and an open event.
 */
using UnityEngine;

public interface IBonusCommand {
	void Open();
	void UpdateBonusTime();
}

public interface IBonusData {
	string GetBonusName();
	string GetBonusType();
	int GetBonusCount();
	int GetBonusCooldown();
	int GetBonusTimeLeft();
	string GetTitle();
	Sprite GetIcon();
	bool CheckBonusTime();
	bool CheckMoney();
	bool CheckCharacter();
}

public interface IBonusListener {
	event Event onOpen;
}
