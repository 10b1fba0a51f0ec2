/*
 * Runs Program.Main after a reset and checks its console output for each step of the start:
 * HomeScene, more apps, the interstitial and the quit.
 */
using System;
using System.IO;
using Xunit;

public class StartTests
{
	[Fact]
	public void TheStartGoesFromLoadingToHomeSceneAndPlaysEachStep()
	{
		Game.Reset();
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Program.Main();
		Assert.Contains("HomeScene: VGLib kept True, loading gone True", output.ToString());
		Assert.Contains("more apps open: 3 items", output.ToString());
		Assert.Contains("interstitial closed: music playing True", output.ToString());
		Assert.Contains("back on HomeScene: quit True", output.ToString());
	}
}
