using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartShowsLocationAndMain()
	{
		StringWriter output = new StringWriter();
		Host host = new Host(output, false);
		host.Start(Path.GetTempFileName(), 7);
		host.Wait(1f);
		host.Show();
		Assert.Contains("[Main]", output.ToString());
	}
}
