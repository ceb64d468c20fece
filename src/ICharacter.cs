/*
 * Character contracts keyed by string character IDs. Commands buy, add or select a character. The
 * data side looks up per-character stats, visuals and purchase IDs, and reports ownership. Each
 * command has a matching event.
 */
using System.Collections.Generic;
using UnityEngine;

public interface ICharacterCommand {
	void Buy(string characterID);
	void Add(string characterID);
	void Select(string characterID);
}

public interface ICharacterData {
	string GetTitle(string characterID);
	string GetPrice(string characterID);
	string GetLocationID(string characterID);
	string GetPurchaseID(string characterID);
	List<string> GetPurchaseIDs();
	Sprite GetIcon(string characterID);
	float GetSpeed(string characterID);
	float GetMinHeight(string characterID);
	float GetMaxHeight(string characterID);
	float GetMinAngle(string characterID);
	float GetMaxAngle(string characterID);
	AnimationCurve GetTrack(string characterID);
	GiftView GetGift(string characterID);
	CharacterView GetCharacter(string characterID);
	/// <summary>
	/// These counts take no character ID, so they describe the whole set.
	/// </summary>
	int GetCurrentCount();
	int GetTotalCount();
	string GetDefaultID();
	string GetCharacterID();
	/// <summary>
	/// Maps a purchase ID back to a character ID, the reverse of GetPurchaseID.
	/// </summary>
	string GetCharacterID(string purchaseID);
	List<string> GetCharacterIDs();
	List<string> GetAllCharacterIDs();
	bool CheckOwned(string characterID);
	bool CheckDefault(string characterID);
}

public interface ICharacterListener {
	event Event onBuy;
	event Event onAdd;
	event Event onSelect;
}
