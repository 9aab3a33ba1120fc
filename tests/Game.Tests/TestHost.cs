/*
 * Base for the tests. The constructor resets the shared Host and subscribes to its log events, and
 * Dispose undoes both. This keeps every test's Logs limited to its own run, and parallel runs are
 * disabled so that tests never share the Host at the same time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briletia.Extensions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on an empty engine and records what is logged.
/// </summary>
public abstract class TestHost : IDisposable
{
	protected readonly List<(string Level, string Text, UnityEngine.Object Context)> Logs = new();

	protected TestHost()
	{
		Host.Reset();
		Host.Logged += Record;
	}

	void Record(string level, string text, UnityEngine.Object context) => Logs.Add((level, text, context));

	public void Dispose()
	{
		Host.Logged -= Record;
		Host.Reset();
	}

	/// <summary>
	/// Advances one Host frame per count, with the same keys passed to every frame.
	/// </summary>
	protected static void Frames(int count, params KeyCode[] keys)
	{
		for (int i = 0; i < count; i++)
			Host.Frame(keys);
	}

	/// <summary>
	/// Passes the key for one frame, then runs one frame with no keys.
	/// </summary>
	protected static void Press(KeyCode key)
	{
		Host.Frame(key);
		Host.Frame();
	}

	protected bool Logged(string text) => Logs.Any(l => l.Text.Contains(text));

	/// <summary>
	/// Checks each child, then that child's subtree, before moving to the next sibling, and returns
	/// null when nothing matches.
	/// </summary>
	protected static Transform Child(Transform parent, string name)
		=> parent.GetChildren().Select(c => c.name == name ? c : Child(c, name)).FirstOrDefault(c => c != null);
}
