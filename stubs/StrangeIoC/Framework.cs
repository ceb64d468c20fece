// Stand-in for StrangeIoC's framework contracts that the game's SemiBinding implements; written from the game's calls.
using System;

namespace strange.framework.api
{
	public enum BindingConstraintType
	{
		ONE,
		MANY,
	}

	public interface IManagedList
	{
		IManagedList Add(object value);
		IManagedList Add(object[] list);
		IManagedList Remove(object value);
		IManagedList Remove(object[] list);
		object value { get; }
	}

	public interface ISemiBinding : IManagedList
	{
		Enum constraint { get; set; }
		bool uniqueValues { get; set; }
	}
}
