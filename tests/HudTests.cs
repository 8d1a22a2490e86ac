/*
 * xUnit tests drive the level HUD through the example host. Each builds a fresh scene with
 * Program.Build and runs one frame so every Start runs. Then they feed steps (seconds, Escape,
 * kill or a UIScript method name) and check texts, dialogs, time scale, saved ints and the active
 * scene. Play joins Build and Run; Run alone follows Build when a test first changes state, since
 * Build clears PlayerPrefs. Log captures console output such as the ad stub's line.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine keeps static state, as Unity does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HudTests
{
	// Builds the level scene, runs its first frame, then the steps, as the example does.
	static UIScript Play(int index, params string[] steps)
	{
		Program.Build(index);
		return Run(steps);
	}

	static UIScript Run(params string[] steps)
	{
		// The first frame runs Start, which shows the briefing and freezes time.
		Engine.Frame(1f / 60);
		foreach (var step in steps) Program.Step(step);
		return Program.ui;
	}

	/// <summary>
	/// Points the console at a buffer for the action and returns what was written there.
	/// </summary>
	static string Log(Action action)
	{
		var log = new StringWriter();
		Console.SetOut(log);
		action();
		return log.ToString();
	}

	[Fact]
	public void EnemiesComeEveryTimeDelayFramesUpToTotal()
	{
		Program.Build(6);
		Program.spawner.transform.position = new Vector3(5, 0, 2);
		// 119 frames is one short of TimeDelay 120, so no clone yet; the 120th frame brings the
		// first.
		for (int i = 0; i < 119; i++) Engine.Frame(1f / 60);
		Assert.Empty(Program.Enemies());
		Engine.Frame(1f / 60);
		Assert.Single(Program.Enemies());
		// Ten more seconds would allow more, but the count stops at totalenemies 3, and every
		// clone sits at the spawner's position.
		Program.Step("10");
		Assert.Equal(3, Program.Enemies().Count);
		Assert.All(Program.Enemies(), e => Assert.Equal(new Vector3(5, 0, 2), e.transform.position));
	}

	[Fact]
	public void BriefingFreezesTimeAndShowsTheLevelsObjective()
	{
		var ui = Play(6);
		Assert.Equal(0, Time.timeScale);
		Assert.True(ui.objective.activeSelf);
		Assert.False(ui.bomb.activeSelf || ui.loadingScreenBG.activeSelf || ui.dollarImage.activeSelf);
		Assert.Equal("150", ui.levelTimeText.text);
		Assert.Equal("Recommended Gun  :  M4", ui.whatGunText.text);
		Assert.StartsWith("There are mines", ui.objectiveText.text);
	}

	[Theory]
	[InlineData("BtnOk")]
	[InlineData("Escape")]
	public void OkOrEscapeStartsPlay(string step)
	{
		// One second of play at timeScale 1 takes the 150 down to 149.
		var ui = Play(6, step, "1");
		Assert.False(ui.objective.activeSelf);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("149", ui.levelTimeText.text);
	}

	[Fact]
	public void CountdownFailsBelowOneSecond()
	{
		// 150 minus 148.5 leaves 1.5 s, shown as 1; the next second goes below one and fails,
		// freezing time.
		var ui = Play(6, "BtnOk", "148.5");
		Assert.Equal("1", ui.levelTimeText.text);
		Assert.False(ui.dia_failed.activeSelf);
		Program.Step("1");
		Assert.True(ui.dia_failed.activeSelf);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void HealthFailsOnceTheBarIsEmpty()
	{
		var ui = Play(6, "BtnOk");
		// 99 hits are not yet enough; the 100th empties the bar and the next frame shows the
		// failure.
		for (int i = 0; i < 99; i++) ui.PlayerHealthDec();
		Run();
		Assert.False(ui.dia_failed.activeSelf);
		ui.PlayerHealthDec();
		Run();
		Assert.True(ui.dia_failed.activeSelf);
	}

	[Fact]
	public void SuccessComesTwoSecondsAfterTheLastKill()
	{
		// Three kills reach tootalenemykill 3 set in Build. Success waits two seconds after the
		// last kill: not shown at 1.9 s, shown by 2.1 s.
		var ui = Play(6, "BtnOk", "kill", "kill", "kill", "1.9");
		Assert.False(ui.dia_success.activeSelf);
		Assert.Equal("3", ui.dieenmytxt.text);
		Assert.Equal("3", ui.dieenmytxt1.text);
		Program.Step("0.2");
		Assert.True(ui.dia_success.activeSelf);
		Assert.False(ui.btn_pause.activeSelf);
		// Winning build index 6 stores 6 as progress.
		Assert.Equal(6, PlayerPrefs.GetInt("opll"));
	}

	[Fact]
	public void SuccessNeverLowersProgressAndLevel10KeepsNone()
	{
		Program.Build(7);
		// Progress already 9 stays 9 after winning build 7. Build 13 (Level10) leaves it at 0, the
		// value Play's Build reset.
		PlayerPrefs.SetInt("opll", 9);
		Assert.True(Run("BtnOk", "kill", "kill", "kill", "2.1").dia_success.activeSelf);
		Assert.Equal(9, PlayerPrefs.GetInt("opll"));
		Assert.True(Play(13, "BtnOk", "kill", "kill", "kill", "2.1").dia_success.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("opll"));
	}

	[Fact]
	public void PauseStopsTheCountdownAndResumeGoesOn()
	{
		// While paused, Escape does not resume and five seconds leave the clock at 150.
		var ui = Play(6, "BtnOk", "Btn_Paused", "Escape", "5");
		Assert.True(ui.dia_pause.activeSelf);
		Assert.Equal("150", ui.levelTimeText.text);
		Program.Step("Btn_Resume");
		Program.Step("1");
		Assert.False(ui.dia_pause.activeSelf);
		Assert.Equal("149", ui.levelTimeText.text);
	}

	[Fact]
	public void CashFliesThenPays50()
	{
		var ui = Play(6, "BtnOk", "GiveCash");
		var start = ui.dollarImage.transform.position;
		var target = ui.dia_cash.transform.GetChild(0).position;
		Assert.True(ui.dollarImage.activeSelf);
		Program.Step("1");
		// After one second the image is nearer the cash slot but nothing is paid. By 2.1 s in all,
		// 50 is paid and shown in three texts, and the image is back at its start and hidden.
		Assert.True((ui.dollarImage.transform.position - target).magnitude < (start - target).magnitude);
		Assert.Equal("0", ui.cashText.text);
		Program.Step("1.1");
		Assert.Equal(new[] { "50", "50", "50" }, new[] { ui.cashText.text, ui.cashcomtxt.text, ui.cashcomtxt1.text });
		Assert.Equal(50, PlayerPrefs.GetInt("Cash"));
		Assert.Equal(start, ui.dollarImage.transform.position);
		Assert.False(ui.dollarImage.activeSelf);
	}

	[Fact]
	public void TwoCashCallsPayTwice()
	{
		// The second call, a second after the first, still pays its own 50.
		var ui = Play(6, "BtnOk", "GiveCash", "1", "GiveCash", "2.1");
		Assert.Equal("100", ui.cashText.text);
		Assert.Equal(100, PlayerPrefs.GetInt("Cash"));
	}

	[Fact]
	public void DelayedCallsWaitWhileTimeIsFrozen()
	{
		// Without BtnOk the briefing keeps timeScale 0, so scaled time stands and neither the
		// delayed cash nor success comes. The same holds while paused, until Btn_Resume.
		var ui = Play(6, "GiveCash", "kill", "kill", "kill", "5");
		Assert.Equal("0", ui.cashText.text);
		Assert.False(ui.dia_success.activeSelf);
		ui = Play(6, "BtnOk", "Btn_Paused", "GiveCash", "5");
		Assert.Equal("0", ui.cashText.text);
		Program.Step("Btn_Resume");
		Program.Step("2.1");
		Assert.Equal("50", ui.cashText.text);
	}

	[Fact]
	public void HeadShotShowsForTwoSecondsAndCounts()
	{
		var ui = Play(6, "BtnOk", "HeadShot", "1");
		Assert.True(ui.HeadShotimg.activeSelf);
		Assert.Equal("1", ui.headshottext.text);
		Assert.Equal("1", ui.headshottext1.text);
		Program.Step("1.1");
		Assert.False(ui.HeadShotimg.activeSelf);
	}

	[Theory]
	[InlineData("Btn_MainMenu", "Main Menu")]
	[InlineData("BtnLevels", "LevelSelection")]
	public void MenuButtonsResetCountsShowAnAdAndLoad(string button, string scene)
	{
		var ui = Play(6, "BtnOk", "kill", "HeadShot", "Btn_Paused");
		// Both log the ad line, restore timeScale 1, zero the kill and headshot counts and switch
		// scene at once.
		Assert.Contains("interstitial ad shown", Log(() => Program.Step(button)));
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0, AIBehaviour.dieint + ui.dieenmyint + ui.headshotint);
		Assert.Equal(scene, SceneManager.GetActiveScene().name);
	}

	[Theory]
	[InlineData("Btn_Next", false)]
	[InlineData("Btn_Restart", true)]
	public void NextAndRestartShowTheLoadingBarToLevelSelection(string button, bool ad)
	{
		var ui = Play(6, "BtnOk", "kill", "HeadShot", "Btn_Paused");
		// Only Restart shows an ad. Both show the loading bar, which after three frames sits near
		// 0.3; a second later it is full and build index 3, LevelSelection, is active.
		Assert.Equal(ad, Log(() => Program.Step(button)).Contains("interstitial ad shown"));
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0, AIBehaviour.dieint + ui.dieenmyint + ui.headshotint);
		Assert.True(ui.loadingScreenBG.activeSelf);
		for (int i = 0; i < 3; i++) Engine.Frame(1f / 60);
		Assert.InRange(ui.fillImage.fillAmount, 0.2f, 0.4f);
		Program.Step("1");
		Assert.Equal(1, ui.fillImage.fillAmount);
		Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
	}

	[Fact]
	public void ShowFadePanelShowsIt()
	{
		Assert.True(Play(6, "ShowFadePanel").fadePanel.activeSelf);
	}

	[Fact]
	public void ScenesUnlockFromProgress5()
	{
		Program.Build(6);
		// Progress 4 leaves scenelock at 0; progress 5 sets it to 1 on the next frame.
		PlayerPrefs.SetInt("opll", 4);
		Run();
		Assert.Equal(0, PlayerPrefs.GetInt("scenelock"));
		PlayerPrefs.SetInt("opll", 5);
		Run();
		Assert.Equal(1, PlayerPrefs.GetInt("scenelock"));
	}

	[Fact]
	public void BuildIndexPicksTimeGunAndObjective()
	{
		var ui = Program.Build(4);
		// Index 4 keeps a gun text set before Start and gives 500 s; index 2 gives 520 s with the
		// AK47 and Dockyard texts.
		ui.whatGunText.text = "set in the scene";
		Run();
		Assert.Equal("set in the scene", ui.whatGunText.text);
		Assert.Equal("500", ui.levelTimeText.text);
		ui = Play(2);
		Assert.Equal("520", ui.levelTimeText.text);
		Assert.Equal("Recommended Gun  :  AK47", ui.whatGunText.text);
		Assert.Equal("Clear all Dockyard from enemies", ui.objectiveText.text);
	}
}
