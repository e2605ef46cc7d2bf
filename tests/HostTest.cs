using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty world at time zero, with its own data folders.
public abstract class HostTest : IDisposable
{
	protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected HostTest ()
	{
		Host.Reset();
		Host.SetDataFolders(Path.Combine(dataDir, "persistent"), Path.Combine(dataDir, "data"));
	}

	public void Dispose ()
	{
		Host.Reset();
		if (Directory.Exists(dataDir)) Directory.Delete(dataDir, true);
	}
}
