using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>A player's session on the host, with its own prefs file and what the game printed.</summary>
	public class Session : IDisposable
	{
		public readonly StringWriter Output = new StringWriter();
		public readonly GameHost Host;
		readonly string prefs;

		public Session(string prefsFile = null)
		{
			prefs = prefsFile ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
			Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
			Console.SetOut(Output);
			Host = new GameHost(Output);
			Host.Start();
		}

		public string PrefsFile { get { return prefs; } }

		/// <summary>Runs the commands, one a line, and returns what they printed.</summary>
		public string Do(params string[] commands)
		{
			int from = Output.GetStringBuilder().Length;
			foreach (string c in commands) Host.Do(c);
			return Output.ToString().Substring(from);
		}

		/// <summary>Ends the run as closing the app does, and starts it again on the same prefs.</summary>
		public Session Restart()
		{
			Host.Stop();
			return new Session(prefs);
		}

		public void Dispose() { Host.Stop(); }
	}
}
