// A run of the start for a test: its own preferences folder, a fresh engine, the log captured, and
// input given as a player gives it, at the screen points the print shows.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Session : IDisposable {
	public readonly string folder;
	public readonly StringWriter log = new StringWriter();
	public readonly Player player;

	// Options as the start takes them; without --prefs the run gets a new, empty folder.
	public Session(params string[] options){
		int prefs = Array.IndexOf(options, "--prefs");
		folder = prefs >= 0 ? options[prefs + 1] : Directory.CreateTempSubdirectory("prefs").FullName;
		Engine.output = log;
		BadgesManager.cigarroEntregue = BadgesManager.maquiagemEntregue = BadgesManager.redScore = BadgesManager.veeScore = 0;
		BadgesManager.bothScore = BadgesManager.nickyUsed = BadgesManager.piperUsed = 0;
		player = new Player(new string[]{ "--prefs", folder, "--seed", "7" }.Concat(options).ToArray());
	}

	// A preferences folder holding what an earlier run saved.
	public static string saved(Action save){
		string folder = Directory.CreateTempSubdirectory("prefs").FullName;
		PreviewLabs.PlayerPrefs.useFolder(folder);
		save();
		PreviewLabs.PlayerPrefs.Flush();
		return folder;
	}

	// One of the scripts on the level's "Main Scripts" object.
	public static T script<T>() where T : class {
		return GameObject.Find("Main Scripts").GetComponent<T>();
	}

	public void run(params string[] commands){
		foreach(string command in commands){
			player.command(command);
		}
	}

	public string screen {
		get { return Engine.screen(); }
	}

	public string prefs {
		get { return File.ReadAllText(Path.Combine(folder, PreviewLabs.PlayerPrefs.fileName)); }
	}

	// The screen point of the first printed item whose line starts with the given text.
	public int[] point(string item){
		string line = screen.Split('\n').FirstOrDefault(l => l.StartsWith(item));
		Assert.True(line != null, item + " is not on the screen:\n" + screen);
		Match m = Regex.Match(line, @" at (\d+),(\d+)(?: (\d+)x(\d+))?");
		int width = m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 0, height = m.Groups[4].Success ? int.Parse(m.Groups[4].Value) : 0;
		return new int[]{ int.Parse(m.Groups[1].Value) + width / 2, int.Parse(m.Groups[2].Value) + height / 2 };
	}

	public void tap(string item){
		int[] p = point(item);
		run("click " + p[0] + " " + p[1]);
	}

	// From the first start to the game: the splash, the menu's play button, the tutorial's pages.
	public void startPlaying(){
		run("wait 7");
		playFromTheMenu();
	}

	public void playFromTheMenu(){
		tap("Button playButton");
		run("wait 2");
		for(int page = 1; page < 11; page++){
			tap("Button botaoNext");
		}
		tap("Button playButton");
		run("wait 3");
	}

	// The first balloon on the screen whose line, with " alpha 1" added, matches; it waits for one.
	public string balloon(string pattern = "alpha 1$"){
		for(int frames = 0; frames < 500; frames++){
			string line = screen.Split('\n').FirstOrDefault(l => l.Contains("(balao)") && Regex.IsMatch(l + " alpha 1", pattern));
			if(line != null){
				return line;
			}
			run("wait 0.02");
		}
		Assert.Fail("no balloon comes:\n" + screen);
		return null;
	}

	// Taps the dealer of the item or, if wrong, the other one, then the first full balloon of that
	// item if it still shows; false if none showed.
	public bool serve(bool right = true){
		string line = screen.Split('\n').FirstOrDefault(l => l.Contains("(balao)") && !l.Contains("alpha 0"));
		if(line == null){
			return false;
		}
		string kind = line.Substring(0, line.IndexOf('('));
		tap(kind.StartsWith("Object makeup") == right ? "Object red" : "Object vee");
		if(screen.Split('\n').Any(l => l.StartsWith(kind) && !l.Contains("alpha 0"))){
			tap(screen.Split('\n').First(l => l.StartsWith(kind) && !l.Contains("alpha 0")));
		}
		return true;
	}

	// Serves every balloon for the given seconds of play.
	public void serveFor(float seconds){
		for(double end = Time.time + seconds; Time.time < end; ){
			if(!serve()){
				run("wait 0.1");
			}
		}
	}

	public void Dispose(){
		Engine.output = Console.Out;
	}
}
