using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The one shared world: the game booted once through player/'s scenes on an Android phone, with
/// its saves in a folder of its own.
/// </summary>
public static class World
{
	public const float Frame = 1f / 60f;

	static bool _booted;

	public static CVJson UserData { get { return DataController.loadFileToJson("UserData"); } }

	public static void Boot()
	{
		if (_booted) return;
		_booted = true;
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "linegame-tests-" + Guid.NewGuid().ToString("N"));
		Application.platform = RuntimePlatform.Android;
		GameScenes.Setup();
		SceneManager.LoadScene("Title");
		Run(3.2f);
	}

	/// <summary>
	/// Clears the saves and loads "Test" again; returns its TestScene after Start has run.
	/// </summary>
	public static TestScene Fresh(Action<CVJson> tSaves = null)
	{
		Boot();
		UserData.Clear();
		UserData[CET.kAdsViewTime].ToLong = DateTime.Now.Ticks;
		if (tSaves != null) tSaves(UserData);
		Application.isQuitting = false;
		SceneManager.LoadScene("Test");
		Run(2 * Frame);
		return UnityEngine.Object.FindObjectOfType<TestScene>();
	}

	public static void Run(float tSeconds)
	{
		EngineHost.Run(tSeconds, Frame);
	}

	public static T Get<T>(object tObject, string tField)
	{
		return (T)tObject.GetType().GetField(tField, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tObject);
	}

	/// <summary>
	/// The stage button's handler, as the stage list's cell calls it.
	/// </summary>
	public static void ClickStage(TestScene tScene, int tStageNo)
	{
		StageCell tCell = Cells(tScene).First(c => c.uStageButton[0].uStageNo.text == (1 + (tStageNo - 1) / 5 * 5).ToString("000"));
		tCell.onClickedStageButton((tStageNo - 1) % 5);
	}

	public static List<StageCell> Cells(TestScene tScene)
	{
		var tCells = new List<StageCell>();
		foreach (Transform tChild in tScene.uStageTable.uTableView.transform)
		{
			if (tChild.gameObject.activeSelf) tCells.Add(tChild.GetComponent<StageCell>());
		}
		return tCells;
	}

	/// <summary>
	/// Enters a stage and starts it from the Enter popup, the tutorial menu already seen.
	/// </summary>
	public static TestScene Play(int tStageNo, Action<CVJson> tSaves = null)
	{
		TestScene tScene = Fresh(s =>
		{
			s[CET.kTutorialMenu].ToBool = true;
			if (tSaves != null) tSaves(s);
		});
		ClickStage(tScene, tStageNo);
		Run(0.5f);
		tScene.uPopUpResult.onClickedStart();
		Run(0.5f);
		tScene.onClickedStartButton();
		return tScene;
	}

	public static void Touch(TestScene tScene, string tKind, float x, float y, int tPointerId = 0)
	{
		EventTrigger tTrigger = tScene.uTouch.GetComponent<EventTrigger>();
		var tData = new PointerEventData { position = new Vector2(x, y), pointerId = tPointerId };
		if (tKind == "down") tTrigger.OnPointerDown(tData);
		else if (tKind == "drag") tTrigger.OnDrag(tData);
		else tTrigger.OnPointerUp(tData);
	}

	public static List<T> Active<T>(GameObject tParent) where T : Component
	{
		var tFound = new List<T>();
		foreach (Transform tChild in tParent.transform)
		{
			T tComponent = tChild.GetComponent<T>();
			if (tChild.gameObject.activeSelf && tComponent != null) tFound.Add(tComponent);
		}
		return tFound;
	}

	public static AudioSource SoundSource
	{
		get { return UnityEngine.Object.FindObjectOfType<AudioOnly>().uSoundSource; }
	}
}
