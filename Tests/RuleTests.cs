// The rules the jobs rest on, through the scripts' own public calls in a running game.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Calls the scripts' public methods directly through Session.script and checks their numbers, the
/// saved preferences and the print.
/// </summary>
public class RuleTests {

	[Fact]
	public void highScoresKeepTheTenBestWithEqualScoresOrderedByCombo(){
		using Session s = new Session();
		s.run("wait 4");
		HiScoresController scores = Session.script<HiScoresController>();
		// There are thirteen runs but only ten are kept, so the runs of 30, 20 and 10 drop even
		// though their combos are 7, 9 and 1.
		int[,] runs = { { 100, 3 }, { 50, 1 }, { 100, 5 }, { 100, 2 }, { 300, 1 }, { 20, 9 }, { 90, 4 }, { 10, 1 }, { 70, 2 }, { 60, 2 }, { 40, 8 }, { 30, 7 }, { 100, 4 } };
		for(int i = 0; i < runs.GetLength(0); i++){
			scores.addScore(new ScoreObject(runs[i, 0].ToString("000000"), "0001", "0002", runs[i, 1].ToString(), "00:00:10"));
		}
		// The four runs of 100 come out ordered by combo from highest: 5, 4, 3, 2.
		Assert.Equal("000300/1 000100/5 000100/4 000100/3 000100/2 000090/4 000070/2 000060/2 000050/1 000040/8",
			string.Join(" ", scores.getScoreList().Select(o => o.getScore() + "/" + o.getCombo())));
		// The list is saved as hiscore0 to hiscore9, best first.
		Assert.Contains("\thiscore0\t000300;0001;0002;1;00:00:10\n", s.prefs);
		Assert.Contains("\thiscore9\t000040;0001;0002;8;00:00:10\n", s.prefs);
	}

	[Fact]
	public void comboScoresTwiceItsCount_EveryFiftiethGivesALife_AndTheComboBreaksByItself(){
		using Session s = new Session();
		s.run("wait 7");
		ScoreScript score = Session.script<ScoreScript>();
		// Counts 1 to 49 each score twice the count: 2 × (1 + … + 49) = 2 × 1225 = 2450.
		for(int combo = 1; combo < 50; combo++){
			score.countCombo();
		}
		Assert.Equal(2450, score.getScore());
		Assert.Equal(15, score.getLives());
		// The fiftieth count adds 100 and a life, so 15 lives become 16.
		score.countCombo();
		Assert.Equal(2550, score.getScore());
		Assert.Equal(16, score.getLives());
		// The combo still holds at 1.9 seconds and is gone by 2.1.
		s.run("wait 1.9");
		Assert.Equal(50, score.comboCount);
		s.run("wait 0.2");
		Assert.Equal(0, score.comboCount);
		// A new combo starts at one and scores 2.
		score.countCombo();
		Assert.Equal(2552, score.getScore());
		score.removeLife();
		Assert.Equal(15, score.getLives());
	}

	[Fact]
	public void gameOverFiguresArePaddedAndTheTimeReadsHoursMinutesSeconds(){
		using Session s = new Session();
		s.startPlaying();
		ScoreScript score = Session.script<ScoreScript>();
		// computeScore gives twice the combo count, so 617 makes 1234, printed with two leading
		// zeros.
		score.comboCount = 617;
		score.computeScore();
		score.cigarettes = 42;
		score.makeup = 7;
		// With no lives left, the run ends within a second.
		score.lives = 0;
		s.run("wait 1");
		Assert.Contains("Label scoreGameOverStyle \"001234\"", s.screen);
		Assert.Matches("Label contrabandoGameOverStyle \"0007\".*\n.*\"0042\"", s.screen);
		Assert.Matches("Label contrabandoGameOverStyle \"00:00:0\\d\"", s.screen);
		// A count of 500000 would give a million, which prints as the six-digit cap 999999.
		score.comboCount = 500000;
		score.computeScore();
		s.run("wait 0.1");
		Assert.Contains("Label scoreGameOverStyle \"999999\"", s.screen);
	}

	[Fact]
	public void eachBadgeIsAwardedOnceWhenItsTotalReachesItsThreshold(){
		// Each saved total sits exactly at its badge's threshold or one below it.
		string folder = Session.saved(() => {
			PreviewLabs.PlayerPrefs.SetInt("maquiagem_entregue", 1000);
			PreviewLabs.PlayerPrefs.SetInt("cigarro_entregue", 1499);
			PreviewLabs.PlayerPrefs.SetInt("red_score", 25000);
			PreviewLabs.PlayerPrefs.SetInt("vee_score", 49999);
			PreviewLabs.PlayerPrefs.SetInt("both_score", 150000);
			PreviewLabs.PlayerPrefs.SetInt("nicky_used", 19);
			PreviewLabs.PlayerPrefs.SetInt("piper_used", 50);
		});
		using Session s = new Session("--prefs", folder);
		s.startPlaying();
		// The game-over screen shows only the badges reached, four of the seven.
		s.run("wait 30");
		foreach(string badge in new string[]{ "iconAvon", "iconRed", "iconBoth", "iconPiper" }){
			Assert.Contains("Toggle " + badge + " on", s.screen);
		}
		foreach(string badge in new string[]{ "iconLucky", "iconVee", "iconNicky" }){
			Assert.DoesNotContain(badge, s.screen);
		}
		Assert.Contains("\ttrophy_avon\tTrue", s.prefs);
		Assert.Contains("\ttrophy_lucky\tFalse", s.prefs);
		// A second run's game over shows no badge, since each one was already awarded.
		s.tap("Button btRetryGameOverEN");
		s.run("wait 30");
		Assert.Contains("Label scoreGameOverStyle", s.screen);
		Assert.DoesNotContain("Toggle icon", s.screen);
	}

	[Fact]
	public void helpersFillWithTheirOwnItemsAndARetryEmptiesThem(){
		using Session s = new Session();
		s.startPlaying();
		PowerUpsController powerUps = Session.script<PowerUpsController>();
		// Nine makeup items fill Nicky's mask to nine tenths of its range above the minimum.
		for(int item = 0; item < 9; item++){
			powerUps.addItem("makeup");
		}
		s.run("wait 0.1");
		Assert.Equal((powerUps.maxNickyScale - powerUps.minMaskScale) * 0.9f + powerUps.minMaskScale, powerUps.maskNicky.transform.localScale.y, 0.01);
		// Tapping Nicky before the mask is full summons nobody.
		s.tap("Object nicky");
		s.run("wait 3");
		Assert.DoesNotContain("Object Nicky", s.screen);
		// A tenth makeup item makes Nicky available, while four cigarettes are not yet enough for
		// Piper.
		powerUps.addItem("makeup");
		for(int item = 0; item < 4; item++){
			powerUps.addItem("cigarette");
		}
		s.run("wait 0.1");
		Assert.True(powerUps.nickyAvailable);
		Assert.False(powerUps.piperAvailable);
		// The fifth cigarette makes Piper available.
		powerUps.addItem("cigarette");
		s.run("wait 0.1");
		Assert.False(powerUps.crazyeyesAvailable);
		Assert.True(powerUps.piperAvailable);
		s.tap("Object nicky");
		s.run("wait 3");
		Assert.Contains("Object Nicky", s.screen);
		s.tap("Button pauseButtonStyle");
		s.run("wait 1");
		// Retrying clears availability, Nicky's use and the mask scales.
		s.tap("Button retryButtonEN");
		Assert.False(powerUps.piperAvailable || powerUps.nickyAvailable || powerUps.usingNicky);
		Assert.Equal(powerUps.minMaskScale, powerUps.maskPiper.transform.localScale.y, 0.01);
		// The counts restart from zero too, so nine makeup items no longer make Nicky available.
		for(int item = 0; item < 9; item++){
			powerUps.addItem("makeup");
		}
		s.run("wait 0.1");
		Assert.False(powerUps.nickyAvailable);
	}
}
