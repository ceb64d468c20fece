/*
 * Checks SemiBinding on its own. With the default constraint it holds one value, replaced by each
 * Add. With MANY it holds an ordered array and drops repeats only when uniqueValues is set. In
 * both cases, removing the last value leaves null, and removing absent values does nothing.
 */
using strange.framework.api;
using strange.framework.impl;
using Xunit;

public class FrameworkTests
{
	private static string Values(SemiBinding binding)
	{
		return binding.value == null ? null : string.Join(",", (object[])binding.value);
	}

	[Fact]
	public void OneHoldsOnlyTheLastValue()
	{
		SemiBinding binding = new SemiBinding();
		Assert.Null(binding.value);
		binding.Add("a").Add("b");
		Assert.Equal("b", binding.value);
		binding.Remove("b");
		Assert.Null(binding.value);
	}

	[Theory]
	[InlineData(true, "a,b,c", "b,c")]
	[InlineData(false, "a,b,a,c", "b,a,c")]
	public void ManyHoldsEveryValueInOrder(bool unique, string added, string removed)
	{
		SemiBinding binding = new SemiBinding { constraint = BindingConstraintType.MANY, uniqueValues = unique };
		binding.Add(new object[] { "a", "b", "a", "c" });
		Assert.Equal(added, Values(binding));
		binding.Remove("a");
		Assert.Equal(removed, Values(binding));
		binding.Remove(new object[] { "x", "a", "b", "c" });
		Assert.Null(binding.value);
		binding.Remove("a");
		Assert.Null(binding.value);
	}
}
