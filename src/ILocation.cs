/*
 * Location contracts: selecting a location, reading its title, sprite layers, installation view
 * and generators by ID, counts and ID lists, and an event when a location is selected.
 * CharacterController calls Select with a character's location.
 */
using System.Collections.Generic;
using UnityEngine;

public interface ILocationCommand {
	void Select(string locationID);
}

public interface ILocationData {
	string GetTitle(string locationID);
	Sprite GetSky(string locationID);
	Sprite GetCloud(string locationID);
	Sprite GetBackground(string locationID);
	Sprite GetForeground(string locationID);
	Sprite GetGlow(string locationID);
	Sprite GetGround(string locationID);
	Sprite GetMoon(string locationID);
	Sprite GetHalo(string locationID);
	InstallationView GetInstallation(string locationID);
	int GetCurrentCount();
	int GetTotalCount();
	Generator[] GetGenerators(string locationID);
	string GetDefaultID();
	string GetLocationID();
	List<string> GetLocationIDs();
	List<string> GetAllLocationIDs();
}

public interface ILocationListener {
	event Event onSelect;
}
