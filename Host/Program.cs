// The start: a console host that does the engine player's part for the game's scripts, over the
// engine stand-in in stubs/. It builds the levels, loads "splash", runs frames of fixed game time and
// takes one command a line from standard input; the log and the screen print to standard output.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public class Player {
	public const string usage = "options: --platform Android|IPhonePlayer|WindowsPlayer|... --prefs FOLDER --seed N --language English|Portuguese|Spanish|Unknown\n"
		+ "commands: wait S | click X Y | drag X Y DY | key Escape|Menu|Space|Z|X | background | screen | quit";

	private bool ended;

	public Player(string[] options){
		int? seed = null;
		string folder = ".";
		RuntimePlatform platform = RuntimePlatform.Android;
		SystemLanguage language = systemLanguage();
		for(int i = 0; i + 1 < options.Length; i += 2){
			string value = options[i + 1];
			switch(options[i]){
				case "--platform": platform = Enum.Parse<RuntimePlatform>(value); break;
				case "--prefs": folder = value; break;
				case "--seed": seed = int.Parse(value); break;
				case "--language": language = Enum.Parse<SystemLanguage>(value); break;
				default: throw new ArgumentException("unknown option " + options[i]);
			}
		}
		if(options.Length % 2 != 0){
			throw new ArgumentException("option " + options[options.Length - 1] + " has no value");
		}
		Engine.reset(seed);
		Application.platform = platform;
		Application.systemLanguage = language;
		PreviewLabs.PlayerPrefs.useFolder(folder);
		Levels.register();
		Engine.loadLevel("splash");
	}

	// The machine's language, as the engine reports it to the game.
	private static SystemLanguage systemLanguage(){
		string name = CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0];
		return Enum.TryParse(name, out SystemLanguage language) ? language : SystemLanguage.Unknown;
	}

	// Carries out one command; false once the run has ended.
	public bool command(string line){
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch(words.Length == 0 ? string.Empty : words[0]){
				case "": break;
				case "wait": Engine.wait(number(words[1])); break;
				case "click": Engine.click(number(words[1]), number(words[2])); break;
				case "drag": Engine.drag(number(words[1]), number(words[2]), number(words[3])); break;
				case "key": Engine.key(Enum.Parse<KeyCode>(words[1])); break;
				case "background": Engine.background(); break;
				case "screen": Engine.output.Write(Engine.screen()); break;
				case "quit": end(); break;
				default: Engine.output.WriteLine("unknown command: " + line + "\n" + usage); break;
			}
		} catch(Exception e) when(e is IndexOutOfRangeException || e is FormatException || e is ArgumentException){
			Engine.output.WriteLine("cannot read: " + line + "\n" + usage);
		}
		if(Engine.quitting){
			end();
		}
		return !ended;
	}

	private static float number(string word){
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	// Quit, the end of input and Application.Quit all end the run the same way.
	public void end(){
		if(!ended){
			ended = true;
			Engine.quit();
		}
	}

	public static int Main(string[] args){
		Player player;
		try {
			player = new Player(args);
		} catch(Exception e) when(e is ArgumentException || e is FormatException){
			Console.Error.WriteLine(e.Message + "\n" + usage);
			return 2;
		}
		string line;
		while((line = Console.In.ReadLine()) != null && player.command(line)){
		}
		player.end();
		return 0;
	}
}
