using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty world at time zero, with its own data folders, and with the
// game's static state (Inventory, HealthLevel, Language...) as a fresh run has it.
public abstract class HostTest : IDisposable
{
	static Dictionary<FieldInfo, object> fresh;
	protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected HostTest ()
	{
		Host.Reset();
		Host.SetDataFolders(Path.Combine(dataDir, "persistent"), Path.Combine(dataDir, "data"));
		if (fresh == null)
		{
			fresh = new Dictionary<FieldInfo, object>();
			foreach (Type type in typeof(Inventory).Assembly.GetTypes())
			{
				if (type.IsGenericTypeDefinition) continue;
				RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!field.IsLiteral && !field.IsInitOnly) fresh[field] = field.GetValue(null);
			}
		}
		foreach (KeyValuePair<FieldInfo, object> pair in fresh) pair.Key.SetValue(null, pair.Value);
		Lumos.ClearRecorded();
	}

	public void Dispose ()
	{
		Host.Reset();
		if (Directory.Exists(dataDir)) Directory.Delete(dataDir, true);
	}
}
