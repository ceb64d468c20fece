using System;

namespace Assets.Source.SaveController
{
	/// <summary>
	/// A value kept under its key through the game's SaveController; until one is saved, Value is
	/// the default.
	/// </summary>
	public class SavedValue<T>
	{
		private readonly string key;
		private readonly T defaultValue;
		private readonly ISaveCommand saveCommand = new global::SaveController();

		public event Action<T> ValueChangedEvent = delegate { };

		public SavedValue(string key, T defaultValue = default(T))
		{
			this.key = key;
			this.defaultValue = defaultValue;
		}

		public T Value
		{
			get
			{
				T value;
				return saveCommand.Load(key, out value) ? value : defaultValue;
			}
			set
			{
				saveCommand.Save(key, value);
				ValueChangedEvent(value);
			}
		}
	}
}
