// Example host: does the engine's part for one level scene, runs the steps given and prints the HUD.
// dotnet run -- INDEX STEP...   (a number of seconds, Escape, kill, or a UIScript method)
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The HUD and spawner of the last Build; Step, Main and the tests read them.
/// </summary>
public static class Program
{
	public static UIScript ui;
	public static EnemySpawner spawner;

	// Builds what the level scene of this build index holds, from a clean engine state.
	public static UIScript Build(int index)
	{
		// The build list holds at least 17 names, so indexes 4 to 16 are Level1 to Level13 (index
		// 6 gives Level3). A higher index only lengthens the list with SceneN names.
		var scenes = new string[Math.Max(17, index + 1)];
		for (int i = 0; i < scenes.Length; i++)
			scenes[i] = i == 1 ? "Main Menu" : i == 3 ? "LevelSelection" : i >= 4 && i <= 16 ? "Level" + (i - 3) : "Scene" + i;
		// Reset empties objects, delayed calls, coroutines, loads and saved ints. Each Build
		// therefore starts from nothing.
		Engine.Reset(scenes, index);
		// The kill count is static and Reset does not touch it, so it is zeroed here.
		AIBehaviour.dieint = 0;

		ui = new GameObject("HUD").AddComponent<UIScript>();
		// Each public GameObject or Component field of UIScript gets its own new object named
		// after the field, so those references are not null when Start runs. Fields of other types
		// are left as they are.
		foreach (var f in typeof(UIScript).GetFields())
			if (f.FieldType == typeof(GameObject)) f.SetValue(ui, new GameObject(f.Name));
			else if (f.FieldType.IsSubclassOf(typeof(Component))) f.SetValue(ui, new GameObject(f.Name).AddComponent(f.FieldType));
		// These start hidden, so an active one after a step means the HUD showed it.
		foreach (var hidden in new[] { ui.dia_pause, ui.dia_success, ui.dia_failed, ui.fadePanel, ui.HeadShotimg })
			hidden.SetActive(false);
		ui.dollarImage.transform.position = new Vector3(100, 50, 0);
		// The slot becomes child 0 of dia_cash, the point the dollar image at (100, 50) is
		// compared against in the tests.
		var cashSlot = new GameObject("cashSlot");
		cashSlot.transform.position = new Vector3(300, 400, 0);
		cashSlot.transform.SetParent(ui.dia_cash.transform);
		ui.tootalenemykill = 3;

		// Tagged Admob, so FindGameObjectWithTag("Admob") returns it.
		new GameObject("Admob") { tag = "Admob" }.AddComponent<AdmobAds>();
		new GameObject("interct").AddComponent<interct>();
		spawner = new GameObject("EnemySpawner").AddComponent<EnemySpawner>();
		// An inactive plain object: Instantiate copies its inactive state, and Enemies counts the
		// copies by their "(Clone)" name.
		spawner.EnemyPrefab = new GameObject("Enemy");
		spawner.EnemyPrefab.SetActive(false);
		spawner.TimeDelay = 120;
		spawner.totalenemies = 3;
		return ui;
	}

	/// <summary>
	/// Only copies made by Instantiate carry the "(Clone)" suffix, so the prefab itself is not
	/// counted.
	/// </summary>
	public static List<GameObject> Enemies() => GameObject.all.Where(o => o.name == "Enemy(Clone)").ToList();

	public static void Step(string step)
	{
		// A number runs that many seconds as 1/60 s frames, rounded (1.5 gives 90 frames). Any
		// other word must be a public parameterless UIScript method; otherwise GetMethod gives
		// null and Invoke throws.
		if (float.TryParse(step, out float seconds))
			for (int i = 0; i < Math.Round(seconds * 60); i++) Engine.Frame(1f / 60);
		else if (step == "Escape") Engine.Frame(1f / 60, KeyCode.Escape);
		else if (step == "kill") AIBehaviour.dieint++;
		else typeof(UIScript).GetMethod(step).Invoke(ui, null);
	}

	public static void Main(string[] args)
	{
		Build(int.Parse(args[0]));
		// One frame first, so Start has filled the objective and gun texts before they are
		// printed.
		Engine.Frame(1f / 60);
		Console.WriteLine($"objective: {ui.objectiveText.text} | {ui.whatGunText.text}");
		foreach (var step in args.Skip(1))
		{
			Step(step);
			// Names of the UIScript GameObject fields that are active after this step.
			var shown = typeof(UIScript).GetFields().Where(f => f.GetValue(ui) is GameObject g && g.activeSelf).Select(f => f.Name);
			Console.WriteLine($"{step}: time {ui.levelTimeText.text}, cash {ui.cashText.text}, kills {ui.dieenmytxt.text}, " +
				$"headshots {ui.headshottext.text}, health {ui.Phealth.fillAmount:F2}, timeScale {Time.timeScale}, " +
				$"scene {SceneManager.GetActiveScene().name}, enemies {Enemies().Count}, loading {ui.fillImage.fillAmount:F2}, " +
				$"Cash {PlayerPrefs.GetInt("Cash")}, opll {PlayerPrefs.GetInt("opll")}, scenelock {PlayerPrefs.GetInt("scenelock")}, " +
				$"shown {string.Join(" ", shown)}");
		}
	}
}
