using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

// The engine is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A game as a person plays it: the built player in its own process on its own data folder, fed
/// typed commands on standard input. Several runs on one folder are several sessions.
/// </summary>
public sealed class GameRun
{
	public readonly string DataDir = Directory.CreateTempSubdirectory("game-test-").FullName;
	public bool Online = true;

	/// <summary>A game past its first session (which starts in level 1), on the menu next time.</summary>
	public static GameRun Started()
	{
		GameRun game = new GameRun();
		game.Play("wait 1");
		return game;
	}

	/// <summary>Runs one session with these commands (then quit) and returns what it printed.</summary>
	public string Play(params string[] commands)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			WorkingDirectory = AppContext.BaseDirectory,
		};
		start.Environment["GAME_DATA_DIR"] = DataDir;
		start.Environment["GAME_ONLINE"] = Online ? "1" : "0";
		using Process p = Process.Start(start);
		var stderr = p.StandardError.ReadToEndAsync();
		var stdout = p.StandardOutput.ReadToEndAsync();
		foreach (string c in commands)
		{
			p.StandardInput.WriteLine(c);
		}
		p.StandardInput.WriteLine("quit");
		p.StandardInput.Close();
		Assert.True(p.WaitForExit(120000), "the player did not stop");
		string output = stdout.Result;
		Assert.True(p.ExitCode == 0, "exit " + p.ExitCode + ": " + stderr.Result + output);
		Assert.DoesNotContain("Exception", output);
		return output;
	}

	/// <summary>The output of one command: from its start to its "> done" line.</summary>
	public static string Part(string output, string command)
	{
		int end = output.IndexOf("> done " + command, StringComparison.Ordinal);
		Assert.True(end >= 0, "no command " + command);
		int begin = output.LastIndexOf("> done ", end - 1, StringComparison.Ordinal);
		return output.Substring(begin < 0 ? 0 : begin, end - (begin < 0 ? 0 : begin));
	}

	/// <summary>The output of each command, in order (the first one also holds the start-up).</summary>
	public static string[] Steps(string output)
	{
		return Regex.Split(output, @"^> done .*$", RegexOptions.Multiline);
	}

	/// <summary>These commands, then more.</summary>
	public static string[] Join(string[] first, params string[] more)
	{
		string[] all = new string[first.Length + more.Length];
		first.CopyTo(all, 0);
		more.CopyTo(all, first.Length);
		return all;
	}

	public JsonObject Prefs => (JsonObject)JsonNode.Parse(File.ReadAllText(Path.Combine(DataDir, "PlayerPrefs.json")));

	public int Pref(string key) => (int)Prefs[key];

	/// <summary>Changes the saved PlayerPrefs, as an earlier session would have left them.</summary>
	public void EditPrefs(Action<JsonObject> edit)
	{
		JsonObject prefs = Prefs;
		edit(prefs);
		File.WriteAllText(Path.Combine(DataDir, "PlayerPrefs.json"), prefs.ToJsonString());
	}

#pragma warning disable SYSLIB0011
	public PlayerData Saved
	{
		get
		{
			using FileStream f = File.OpenRead(Path.Combine(DataDir, "player.gd"));
			return (PlayerData)new BinaryFormatter().Deserialize(f);
		}
	}

	public void Save(PlayerData data)
	{
		using FileStream f = File.Create(Path.Combine(DataDir, "player.gd"));
		new BinaryFormatter().Serialize(f, data);
	}
#pragma warning restore SYSLIB0011

	/// <summary>Sets a private field of the saved player.gd, as an earlier session would have left it.</summary>
	public void SetSaved(string field, object value)
	{
		PlayerData data = Saved;
		typeof(PlayerData).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(data, value);
		Save(data);
	}

	/// <summary>A private field of the saved player.gd.</summary>
	public T GetSaved<T>(string field)
	{
		return (T)typeof(PlayerData).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Saved);
	}

	public static long Now => DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
}
