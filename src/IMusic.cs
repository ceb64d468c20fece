/// <summary>
/// Music volume and mute, each with a setter, a getter and a change event.
/// </summary>
public interface IMusicCommand {
	void SetVolume(float value);
	void SetMute(bool value);
}

public interface IMusicData {
	float GetVolume();
	bool GetMute();
}

public interface IMusicListener {
	event Event onVolume;
	event Event onMute;
}
