// One test for each job of the game, played through the start as a player plays it.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts a Session and steers it only by typed commands and by taps on printed screen
/// points. It then checks the printed screen, the captured log and the saved preferences file.
/// </summary>
public class JobTests {

	/// <summary>
	/// Returns the first label showing six digits. When none is printed the match fails and the
	/// result is the empty string.
	/// </summary>
	static string score(Session s){
		return Regex.Match(s.screen, "Label labelStyle \"(\\d{6})\"").Groups[1].Value;
	}

	// Two deliveries within the combo's two seconds score 2 and 4.
	static void serveTwoInARow(Session s){
		// The loop stops only at exactly 000006. It makes up to 50 tries, each a serve or a
		// 0.1-second wait, so at most five seconds pass in waits alone.
		for(int tries = 0; tries < 50 && score(s) != "000006"; tries++){
			if(!s.serve()){
				s.run("wait 0.1");
			}
		}
	}

	/// <summary>
	/// Joins the printed lines of inmate objects in order; the result is empty when no inmate is on
	/// the screen.
	/// </summary>
	static string inmates(Session s){
		return string.Join("\n", s.screen.Split('\n').Where(l => l.StartsWith("Object inmate")));
	}

	[Fact]
	public void splashFadesThenTheGameLoadsWithTheMainMenu(){
		using Session s = new Session();
		// At three seconds the splash still shows; by seven the game level has loaded and the menu
		// is open.
		s.run("wait 3");
		Assert.DoesNotContain("Main Menu", s.log.ToString());
		s.run("wait 4");
		Assert.Contains("Analytics screen: Main Menu", s.log.ToString());
		Assert.Contains("Button playButtonEN", s.screen);
		// The tag set by box prints in brackets after the object's name.
		Assert.Contains("Object red (dealer)", s.screen);
	}

	[Fact]
	public void menuButtonsOpenTheirScreensSpaceTakesAScreenshotAndEscapeQuits(){
		using Session s = new Session();
		// Seven seconds is the wait these tests use to get from the start to the open menu.
		s.run("wait 7");
		Assert.Contains("Music playing on Main Scripts", s.screen);
		s.tap("Button configButtonStyle");
		// The waits after each tap let a screen finish opening or closing before the next tap
		// reads points from the print.
		s.run("wait 2");
		Assert.Contains("Box bgEN", s.screen);
		s.tap("Button backButtonStyle");
		s.run("wait 3");
		s.tap("Button rankButtonStyle");
		s.run("wait 2");
		Assert.Contains("Toggle botaoPontuacoesStyleEN on", s.screen);
		s.tap("Button backButtonStyle");
		s.run("wait 3");
		s.tap("Button tutorialButtonStyle");
		s.run("wait 2");
		Assert.Contains("Texture step1", s.screen);
		s.tap("Button botaoClose");
		// Space on the menu writes a screenshot call to the log.
		s.run("wait 3", "key Space");
		Assert.Contains("CaptureScreenshot Screenshot-", s.log.ToString());
		s.tap("Button playButtonEN");
		s.run("wait 4");
		Assert.Contains("Analytics screen: In Game - Playing", s.log.ToString());
		s.tap("Button pauseButtonStyle");
		s.run("wait 1");
		s.tap("Button exitButtonEN");
		s.run("wait 4");
		// Escape on the menu quits, so command returns false and the log records the end of the
		// session.
		Assert.False(s.player.command("key Escape"));
		Assert.Contains("Analytics session ended", s.log.ToString());
	}

	[Fact]
	public void settingsSwitchMusicEffectsAndLanguageAndSaveThem(){
		using Session s = new Session("--language", "Spanish");
		s.run("wait 7");
		Assert.Contains("Button playButtonES", s.screen);
		s.tap("Button configButtonStyle");
		s.run("wait 2");
		Assert.Contains("Box bgES", s.screen);
		// The first toggle still on is the music one, so this tap turns the music off.
		s.tap("Toggle toggleStyle on");
		Assert.DoesNotContain("Music playing", s.screen);
		Assert.Contains("Analytics event: toggleMusic off", s.log.ToString());
		// With the music off, the first toggle still on is the sound effects'.
		s.tap("Toggle toggleStyle on");
		Assert.Contains("Analytics event: toggleSFX off", s.log.ToString());
		// Tapping the Portuguese flag switches the language; after one short wait the settings box
		// and the saved file both show the change.
		s.tap("Toggle flagPT off");
		s.run("wait 0.1");
		Assert.Contains("Box bgPT", s.screen);
		// The preferences file holds tab-separated keys and values, and it has been written by the
		// time of these checks.
		Assert.Contains("\tlang\tpt", s.prefs);
		Assert.Contains("\tmusic\tFalse", s.prefs);
		Assert.Contains("\tsfx\tFalse", s.prefs);
		// Escape closes the settings, and the play button now has the PT suffix.
		s.run("key Escape", "wait 3");
		Assert.Contains("Button playButtonPT", s.screen);
		s.tap("Button configButtonStyle");
		s.run("wait 2");
		// With both switched off, the first toggle that is off is the music one again.
		s.tap("Toggle toggleStyle off");
		Assert.Contains("Music playing", s.screen);
	}

	[Fact]
	public void tutorialPagesThroughElevenPagesAndOpensByItselfOnlyOnTheFirstPlay(){
		using Session s = new Session("--language", "Portuguese");
		s.run("wait 7");
		// The first play opens the tutorial instead of the game.
		s.tap("Button playButton");
		s.run("wait 2");
		Assert.Contains("Olá, meu nome é Piper", s.screen);
		// The first page offers neither a previous button nor a close button.
		Assert.DoesNotContain("Button botaoPrev", s.screen);
		Assert.DoesNotContain("Button botaoClose", s.screen);
		for(int page = 2; page <= 11; page++){
			s.tap("Button botaoNext");
			// The trailing space keeps a page number from matching a longer one, such as step1
			// inside step10.
			Assert.Contains("Texture step" + page + " ", s.screen);
		}
		// Page eleven is the last, so it has no next button.
		Assert.DoesNotContain("Button botaoNext", s.screen);
		s.tap("Button botaoPrev");
		Assert.Contains("Texture step10 ", s.screen);
		s.tap("Button botaoNext");
		// On the last page of the first play, a play button starts the game.
		s.tap("Button playButtonPT");
		s.run("wait 2");
		Assert.Contains("Analytics screen: In Game - Playing", s.log.ToString());
		s.tap("Button pauseButtonStyle");
		s.run("wait 1");
		s.tap("Button exitButtonPT");
		s.run("wait 4");
		s.tap("Button tutorialButtonStyle");
		s.run("wait 2");
		// When the tutorial is opened from the menu, its last page shows a close button and no
		// play button.
		for(int page = 2; page <= 11; page++){
			s.tap("Button botaoNext");
		}
		Assert.DoesNotContain("Button playButtonPT", s.screen);
		s.tap("Button botaoClose");
		s.run("wait 3");
		s.tap("Button playButtonPT");
		s.run("wait 3");
		// A second play goes straight to the game, and no tutorial page is printed.
		Assert.DoesNotContain("Texture step", s.screen);
		Assert.Contains("Button pauseButtonStyle", s.screen);
	}

	[Fact]
	public void servingTheAskedItemScoresWithACombo_TheWrongItemCostsALife(){
		using Session s = new Session();
		s.startPlaying();
		// Lives start at 15.
		Assert.Contains("Label labelStyle \"15\"", s.screen);
		// An inmate walking in from the right has her balloon on her left.
		MatchCollection walkers = Regex.Matches(s.screen, "\\(inmate\\) at (\\d+),\\d+\n.*\\(balao\\) at (\\d+)");
		// Both sides must show, so inmates arrive from each direction.
		Assert.Contains(walkers, m => int.Parse(m.Groups[2].Value) < int.Parse(m.Groups[1].Value));
		Assert.Contains(walkers, m => int.Parse(m.Groups[2].Value) > int.Parse(m.Groups[1].Value));
		serveTwoInARow(s);
		s.run("wait 0.3");
		Assert.Contains("Label labelStyle \"000006\"", s.screen);
		Assert.Contains("Text combo \"2x COMBO\"", s.screen);
		s.run("click 640 450");
		Assert.Equal(0, Session.script<ScoreScript>().comboCount);
		// A wrong delivery to a full balloon costs one life: 15 becomes 14.
		s.balloon();
		s.serve(false);
		Assert.Contains("Label labelStyle \"14\"", s.screen);
	}

	[Fact]
	public void fullHelpersServeForAWhile_MendezFadesBalloonsAndPiperSendsHimAway(){
		using Session s = new Session();
		s.startPlaying();
		// Serves in half-second stretches until Mendez appears, up to 400 of them, which is 200
		// seconds of play.
		for(int tries = 0; tries < 400 && !s.screen.Contains("Object Mendez"); tries++){
			s.serveFor(0.5f);
		}
		// With Mendez out, makeup balloons fade to half alpha, and serving one gives no points.
		s.tap("Object red");
		string faded = s.balloon("^Object makeup.* alpha 0\\.5"), before = score(s);
		s.tap(faded);
		Assert.Equal(before, score(s));
		// Piper's power-up removes Mendez within eleven seconds of serving.
		s.tap("Object piper");
		s.serveFor(11);
		Assert.DoesNotContain("Object Mendez", s.screen);
		// Once summoned, Nicky and Crazy Eyes walk on and earn points over five seconds without
		// any taps.
		s.tap("Object nicky");
		s.tap("Object crazyeyes");
		s.run("wait 5");
		Assert.Contains("Object Nicky", s.screen);
		Assert.Contains("Object Crazy Eyes", s.screen);
		string served = score(s);
		s.run("wait 5");
		Assert.True(int.Parse(score(s)) > int.Parse(served));
		// After twelve more seconds both have left.
		s.serveFor(12);
		Assert.DoesNotContain("Object Nicky", s.screen);
		Assert.DoesNotContain("Object Crazy Eyes", s.screen);
	}

	[Fact]
	public void pauseFreezesPlayAndItsMenuResumesRetriesOrExits(){
		using Session s = new Session();
		s.startPlaying();
		// Six seconds without serving costs lives, so the label no longer reads 15.
		s.run("wait 6");
		Assert.DoesNotContain("Label labelStyle \"15\"", s.screen);
		s.tap("Button pauseButtonStyle");
		// While paused, the inmate lines print the same two seconds later; after resuming they
		// change.
		string frozen = inmates(s);
		s.run("wait 2");
		Assert.Equal(frozen, inmates(s));
		s.tap("Button backButtonEN");
		s.run("wait 1");
		Assert.NotEqual(frozen, inmates(s));
		// The Menu key opens the pause overlay, Escape closes it, and sending the app to the
		// background opens it again.
		s.run("key Menu", "wait 1");
		Assert.Contains("Box overlay", s.screen);
		s.run("key Escape", "wait 1");
		Assert.DoesNotContain("Box overlay", s.screen);
		s.run("background", "wait 1");
		Assert.Contains("Box overlay", s.screen);
		// Retrying from pause logs where it came from, restores 15 lives and clears every inmate
		// at once.
		s.tap("Button retryButtonEN");
		Assert.Contains("Analytics event: Restart fromPauseMenu", s.log.ToString());
		Assert.Contains("Label labelStyle \"15\"", s.screen);
		Assert.Equal("", inmates(s));
		s.tap("Button pauseButtonStyle");
		s.run("wait 1");
		s.tap("Button exitButtonEN");
		s.run("wait 4");
		Assert.Contains("Analytics event: Exit fromPauseMenu", s.log.ToString());
		Assert.Contains("Button playButtonEN", s.screen);
		// After exit the timer sits at y 12.5, above the view's top edge at 11.25.
		Assert.Equal(12.5f, GameObject.Find("timer").transform.position.y);
	}

	[Fact]
	public void gameOverShowsTheRunSavesItsScoreAndTweetsIt(){
		using Session s = new Session();
		s.startPlaying();
		// Two serves, then thirty seconds without serving, end the run.
		serveTwoInARow(s);
		s.run("wait 30");
		Assert.Contains("Analytics screen: In Game - Game Over", s.log.ToString());
		Assert.Contains("Label scoreGameOverStyle \"000006\"", s.screen);
		Assert.Contains("Label comboGameOverStyle \"2x\"", s.screen);
		// The saved run holds the six-digit score, two four-digit figures, the best combo and the
		// play time as hh:mm:ss, separated by semicolons.
		Assert.Matches("\thiscore0\t000006;000\\d;000\\d;2;00:00:\\d\\d\n", s.prefs);
		// The share button opens a URL carrying the score, a percent-encoded link and the
		// language.
		s.tap("Button twitterButton");
		Assert.Contains("OpenURL http://twitter.com/intent/tweet?text=I+got+000006+points", s.log.ToString());
		Assert.Contains("http%3A%2F%2Fbit.ly%2F1BA4MX9", s.log.ToString());
		Assert.Contains("&lang=en", s.log.ToString());
		// Retrying from game over logs where it came from and starts a fresh run with 15 lives.
		s.tap("Button btRetryGameOverEN");
		s.run("wait 1");
		Assert.Contains("Analytics event: Restart fromGameOver", s.log.ToString());
		Assert.Contains("Label labelStyle \"15\"", s.screen);
		Assert.DoesNotContain("scoreGameOverStyle", s.screen);
	}

	[Fact]
	public void highScoresListTheBestRunsAndTheBadgesTabShowsSevenBadges(){
		// These preferences are saved before the session starts and read back by it: Spanish, two
		// high scores and one badge already earned.
		string folder = Session.saved(() => {
			PreviewLabs.PlayerPrefs.SetString("lang", "es");
			PreviewLabs.PlayerPrefs.SetString("hiscore0", "000300;0003;0004;9;00:02:00");
			PreviewLabs.PlayerPrefs.SetString("hiscore1", "000100;0001;0002;5;00:01:00");
			PreviewLabs.PlayerPrefs.SetBool("trophy_avon", true);
		});
		using Session s = new Session("--prefs", folder);
		s.run("wait 7");
		s.tap("Button rankButtonStyle");
		s.run("wait 2");
		// Rank #1 lists the higher run's score, its two figures, its combo and its time, before
		// #2.
		Assert.Matches("\"#1\"[^#]*\"000300\"[^#]*\"0003\"[^#]*\"0004\"[^#]*\"9x COMBO\"[^#]*\"00:02:00\"[^#]*\"#2\"[^#]*\"000100\"", s.screen);
		s.tap("Toggle botaoTrofeusStyleES");
		Assert.Contains("Analytics screen: Badges", s.log.ToString());
		Assert.Contains("Toggle iconAvon on", s.screen);
		Assert.Contains("Label titleTrophyStyle \"Avon Calling\"", s.screen);
		// The badge text is in Spanish, taken from the saved language.
		Assert.Contains("1000 cosméticos repartidos", s.screen);
		string[] badges = { "iconAvon", "iconLucky", "iconRed", "iconVee", "iconBoth", "iconNicky", "iconPiper" };
		foreach(string badge in badges){
			// Each drag moves 50 points upward to scroll the list; up to five drags are tried
			// until the badge shows.
			for(int drags = 0; drags < 5 && !s.screen.Contains("Toggle " + badge); drags++){
				s.run("drag 640 400 -50");
			}
			Assert.Contains("Toggle " + badge, s.screen);
		}
		// By the end the list has scrolled past Avon to a locked badge.
		Assert.Contains("Label titleTrophyStyle \"BLOQUEADO\"", s.screen);
		Assert.DoesNotContain("Toggle iconAvon", s.screen);
		s.run("key Escape", "wait 3");
		Assert.Contains("Button playButtonES", s.screen);
	}

	[Fact]
	public void settingsHighScoresAndBadgeTotalsSurviveARestart(){
		string folder;
		int makeup;
		// The first run turns the music off, picks Spanish, plays and then quits.
		using(Session first = new Session()){
			first.run("wait 7");
			first.tap("Button configButtonStyle");
			first.run("wait 2");
			first.tap("Toggle toggleStyle on");
			first.tap("Toggle flagES off");
			first.tap("Button backButtonStyle");
			first.run("wait 3");
			first.playFromTheMenu();
			Assert.Contains("Analytics screen: In Game - Playing", first.log.ToString());
			first.serveFor(3);
			first.run("wait 30", "quit");
			// The static total must be read before the next Session, whose constructor sets it
			// back to zero, so its value after the restart can only come from the saved file.
			makeup = BadgesManager.maquiagemEntregue;
			folder = first.folder;
		}
		using Session second = new Session("--prefs", folder);
		second.run("wait 7");
		Assert.Equal(makeup, BadgesManager.maquiagemEntregue);
		Assert.True(makeup > 0);
		Assert.DoesNotContain("Music playing", second.screen);
		second.tap("Button rankButtonStyle");
		second.run("wait 2");
		Assert.Contains("Label posScoreStyle \"#1\"", second.screen);
		// The rank screen opens in Spanish and lists the first run at #1.
		Assert.Contains("Toggle botaoPontuacoesStyleES", second.screen);
	}

	[Fact]
	public void timerMaskCoversTheBarAsTimeRunsOutAndTheTimerSaysWhenItIsOver(){
		using Session s = new Session();
		s.run("wait 7");
		TimerScript timer = GameObject.Find("timer").GetComponent<TimerScript>();
		Transform mask = timer.TimerMask.transform;
		// A ten-second timer at normal speed makes each second a tenth of the mask's full width.
		timer.totalSeconds = 10;
		timer.baseTimeScale = 1;
		timer.startTimer();
		s.run("wait 5");
		// Five of ten seconds are gone, so the mask covers half the width.
		Assert.Equal(timer.maxScale * 0.5f, mask.localScale.x, 0.1);
		// Paused seconds don't count. The two added seconds take the five elapsed back to three,
		// and one more second gives four, which is 0.4.
		timer.pause();
		s.run("wait 3");
		timer.unpause();
		timer.addTime(2);
		s.run("wait 1");
		Assert.Equal(timer.maxScale * 0.4f, mask.localScale.x, 0.1);
		// Removing four seconds moves four elapsed to eight, and one more second gives nine, which
		// is 0.9.
		timer.removeTime(4);
		s.run("wait 1");
		Assert.Equal(timer.maxScale * 0.9f, mask.localScale.x, 0.1);
		Assert.DoesNotContain("Timer Over", s.log.ToString());
		// Two more seconds pass the ten, which logs Timer Over and leaves the mask at its full
		// width.
		s.run("wait 2");
		Assert.Contains("Timer Over", s.log.ToString());
		Assert.Equal(timer.maxScale, mask.localScale.x, 0.1);
		// restart counts from zero again, so two seconds give 0.2.
		timer.restart();
		s.run("wait 2");
		Assert.Equal(timer.maxScale * 0.2f, mask.localScale.x, 0.1);
	}
}
