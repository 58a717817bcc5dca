using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Tests share the one engine: each starts a fresh host session with its own prefs file.
public static class Play
{
	public static HostSession Start(string scene = null)
	{
		Environment.SetEnvironmentVariable("GAME_PREFS", Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".prefs"));
		return scene == null ? new HostSession() : new HostSession(scene);
	}
}
