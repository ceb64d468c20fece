/// <summary>
/// Saves any value under a key; Load returns false when nothing loads.
/// </summary>
public interface ISaveCommand {
	void Save<T>(string key, T value);
	bool Load<T>(string key, out T value);
}
