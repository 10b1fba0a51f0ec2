using System.Net;
using System.Net.Http;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// runs the game as the start does: a new run, the stand-in ad server (or nothing listening) behind http_proxy
static class Game
{
	/// <summary>
	/// Port 0 takes any free port; being static, it is opened once for all tests.
	/// </summary>
	static readonly int port = AdServer.Serve(0);

	/// <summary>
	/// Player, isFirstTime and DefaultProxy are shared by all tests, which is why they run one at a
	/// time.
	/// </summary>
	public static void Reset(bool server = true)
	{
		Player.Reset();
		VGAdsController.isFirstTime = true;
		// Port 1 has nothing listening, so every request fails.
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + (server ? port : 1));
	}

	// loads "Loading" and runs frames until VGLib has read the server, or given up on it
	public static VGLib Boot(bool server = true)
	{
		Reset(server);
		Scenes.Register();
		Application.LoadLevel("Loading");
		// The server run ends at 3 with RateURL set, the serverless one at 4.
		Assert.True(Player.RunUntil(() => VGLib.vgLib.finishLoadedAds == (server ? 3 : 4) && (!server || VGLib.vgLib.RateURL != null), 10));
		return VGLib.vgLib;
	}

	public static void Load(string scene)
	{
		Application.LoadLevel(scene);
		Player.Frame();
	}

	public static void Press(KeyCode key)
	{
		Input.PressKey(key);
		Player.Frame();
	}
}
