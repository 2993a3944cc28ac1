/*
 * Exercises single game components one at a time. Most tests call World.Boot, build only the
 * objects the component needs through build, drive time with World.Run or EngineHost.Frame, and
 * then assert on what the component left behind. The areas covered are encrypted save files and
 * their JSON nodes, the server clock with delayed saves, action steps, screen fitting, the dimmed
 * overlay, particles, counting labels, big numbers with the stage formulas, the resource cache,
 * constants and the star effect. Some tests change shared static state, such as the culture, the
 * screen size, a private init flag or the fail text, and set it back in finally blocks or at their
 * end.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using BrateLin;
using Spine.Unity;
using StandIns;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The jobs of single components, each building the few objects it needs as a scene would.
/// </summary>
public class ComponentJobsTests
{
	/// <summary>
	/// The object is created inactive, so the fields set by tFields are already in place when it
	/// turns active. In Unity, Awake and OnEnable of components added to an inactive object wait
	/// until activation, so a component that reads its fields there sees them set.
	/// </summary>
	static GameObject build(string tName, Action<GameObject> tFields)
	{
		var tObject = new GameObject(tName);
		tObject.SetActive(false);
		tFields(tObject);
		tObject.SetActive(true);
		return tObject;
	}

	[Fact]
	public void J16_UserFilesAreEncryptedCachedAndCreatedEmptyWhenMissing()
	{
		World.Boot();
		// A fresh GUID name keeps this file apart from any file another run left in
		// persistentDataPath.
		string tName = "Save" + Guid.NewGuid().ToString("N");
		// A missing user file comes back empty and is written to disk at once. A second load
		// returns the very same node, so loads are cached by name.
		CVJson tJson = DataController.loadFileToJson(tName);
		Assert.Equal(0, tJson.Count);
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, tName)));
		Assert.Same(tJson, DataController.loadFileToJson(tName));

		// Indexing a key the object lacks still gives a writable node here. An array index past
		// the end gives null instead, as the next test checks.
		tJson["name"].ToString = "ball";
		tJson["stars"].ToInt = 3;
		DataController.saveJsonToFile(tJson, tName);
		string tFile = File.ReadAllText(Path.Combine(Application.persistentDataPath, tName));
		// The saved text must not contain the plain value, yet decrypt followed by Parse gives it
		// back, so the file holds the encrypted JSON text.
		Assert.DoesNotContain("ball", tFile);
		CVJson tRead = CVJson.Parse(DataController.decrypt(tFile));
		Assert.Equal("ball", tRead["name"].ToString);
		Assert.Equal(3, tRead["stars"].ToInt);
		Assert.Equal(3, DataController.loadFileToJson(tName, true, false)["stars"].ToInt);

		// With false as the second argument the data is read from Resources rather than the save
		// folder. The asset is stored encrypted, so it must be decrypted both with and without the
		// third argument.
		Resources.Add("Data/Stages", new TextAsset(DataController.encrypt("{\"count\":70}")));
		Assert.Equal(70, DataController.loadFileToJson("Data/Stages", false)["count"].ToInt);
		Assert.Equal(70, DataController.loadFileToJson("Data/Stages", false, false)["count"].ToInt);
	}

	[Fact]
	public void J16_CVJsonParsesConvertsAndWritesBack()
	{
		World.Boot();
		// The input nests an int, a float, a string with a space, a bool and an empty string in
		// one array, plus an escaped quote, so that each value kind is read.
		CVJson tJson = CVJson.Parse("{\"a\": {\"b\": [1, 2.5, \"x y\", true, \"\"]}, \"s\": \"q\\\"t\"}");
		Assert.Equal(5, tJson["a"]["b"].Count);
		// The element 2.5 read as an int gives 2, so ToInt drops the fraction.
		Assert.Equal(2, tJson["a"]["b"][1].ToInt);
		Assert.Equal(2.5f, tJson["a"]["b"][1].ToFloat);
		Assert.Equal("x y", tJson["a"]["b"][2].ToString);
		Assert.True(tJson["a"]["b"][3].ToBool);
		Assert.Equal("", tJson["a"]["b"][4].ToString);
		Assert.Equal("q\"t", tJson["s"].ToString);
		// Writing, re-parsing and writing again must give the same text, so ToJsonString is stable
		// across a round trip.
		Assert.Equal(tJson.ToJsonString(), CVJson.Parse(tJson.ToJsonString()).ToJsonString());
		Assert.Null(tJson["a"]["b"][9]);

		// A node built from a plain string converts it on read: "12" gives 12 as both int and
		// long, while "True" with a capital T is not read as true.
		var tString = new CVJson("12");
		Assert.Equal(12, tString.ToInt);
		Assert.Equal(12L, tString.ToLong);
		Assert.False(new CVJson("True").ToBool);

		// Strings that look like a number or a bool stay quoted when written, and a bare null
		// stays null, so parsing keeps strings as strings.
		string tQuoted = "{\"n\":\"007\",\"b\":\"true\",\"z\":null}";
		Assert.Equal(tQuoted, CVJson.Parse(tQuoted).ToJsonString());
		// This value is above 2^53, so it reads back exactly only if it never passes through a
		// double.
		Assert.Equal(638000000000000001L, CVJson.Parse("[638000000000000001]")[0].ToLong);
		// The culture is switched to one that uses a comma for decimals and a dot for grouping.
		// Parsing, writing and string conversion must all still use the dot. The finally block
		// restores the culture so later tests are not affected.
		var tCulture = CultureInfo.CurrentCulture;
		var tComma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		tComma.NumberFormat.NumberDecimalSeparator = ",";
		tComma.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = tComma;
		try
		{
			Assert.Equal(2.5, CVJson.Parse("[2.5]")[0].ToDouble);
			Assert.Equal("[2.5]", new CVJson(CVJsonType.kArray) { [0] = new CVJson(2.5) }.ToJsonString());
			Assert.Equal(2.5f, new CVJson("2.5").ToFloat);
		}
		finally
		{
			CultureInfo.CurrentCulture = tCulture;
		}

		// Worked numbers: 1.5e40 plus 5e39 is 2e40. Subtracting 3e40 leaves 0 rather than -1e40,
		// so subBigFloat stops at zero by default. Passing false lets it go below zero, giving -1.
		tJson.setBigFloat("gold", new BigFloat(1.5f, 40));
		tJson.addBigFloat("gold", new BigFloat(5f, 39));
		Assert.True(tJson.getBigFloat("gold") == new BigFloat(2f, 40));
		tJson.subBigFloat("gold", new BigFloat(3f, 40));
		Assert.Equal(0f, tJson.getBigFloat("gold").FloatValue);
		tJson.subBigFloat("gold", new BigFloat(1f), false);
		Assert.Equal(-1f, tJson.getBigFloat("gold").FloatValue);
	}

	[Fact]
	public void J16_MergedDictionariesKeepTheirNodes()
	{
		// The merge keeps the keys of both objects in the order given, along with their nested
		// nodes.
		CVJson tMerged = CVJson.MergeDictionary(CVJson.Parse("{\"a\":{\"b\":1}}"), CVJson.Parse("{\"c\":[1,2]}"));
		Assert.Equal("{\"a\":{\"b\":1},\"c\":[1,2]}", tMerged.ToJsonString());
		Assert.Equal(2, tMerged["c"].Count);

		// A node built from a JSON string is read as parsed JSON when indexed. A fresh one is
		// built so that Add acts on a node not yet indexed, and the count of 2 shows the key from
		// the string survived.
		var tLazy = new CVJson("{\"k\":5}");
		Assert.Equal(5, tLazy["k"].ToInt);
		tLazy = new CVJson("{\"k\":5}");
		tLazy.Add("j", new CVJson(1));
		Assert.Equal(2, tLazy.Count);
		Assert.Equal(2, new CVJson("[1,2]")[1].ToInt);
	}

	[Fact]
	public void J17_ServerTimeTicksAndWritesDelayedSaves()
	{
		World.Boot();
		// A local server on a free port answers with the current Unix seconds. The finally block
		// stops it even if an assert fails.
		var tServer = new TimeServer();
		try
		{
			ServerTime tServerTime = UnityEngine.Object.FindObjectOfType<ServerTime>();
			tServerTime.url = tServer.Url;
			long tFetched = 0;
			// One frame is enough for the fetch to call back, and the value must lie within two
			// seconds before now.
			ServerTime.refreshServerTime(s => tFetched = s);
			World.Run(World.Frame);
			Assert.InRange(tFetched, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 2, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
			// After 2.5 s more, the in-game time is exactly 2 whole seconds past the fetched
			// value, so it counts whole seconds from the fetch.
			World.Run(2.5f);
			Assert.Equal(tFetched + 2, ServerTime.getIngServerTimeSec());

			string tName = "Delayed" + Guid.NewGuid().ToString("N");
			string tPath = Path.Combine(Application.persistentDataPath, tName);
			// A file marked for delayed saving is not written at save time. It is still missing
			// after 9 s and present after 10.5 s, so the write comes between those two times.
			DataController.setDelaySaveFile(tName);
			DataController.saveJsonToFile(new CVJson("{\"v\":1}", false), tName);
			Assert.False(File.Exists(tPath));
			World.Run(9f);
			Assert.False(File.Exists(tPath));
			World.Run(1.5f);
			Assert.True(File.Exists(tPath));

			File.Delete(tPath);
			DataController.saveJsonToFile(new CVJson("{\"v\":2}", false), tName);
			// Pausing the app writes the pending delayed save at once, without waiting out the
			// delay.
			tServerTime.gameObject.SendMessage("OnApplicationPause", true);
			Assert.True(File.Exists(tPath));
			tServerTime.gameObject.SendMessage("OnApplicationPause", false);
		}
		finally
		{
			tServer.Stop();
		}
	}

	[Fact]
	public void J17_AFailedFetchRetriesThenCallsTheFailAction()
	{
		World.Boot();
		// The server is stopped right after its URL is read, so every fetch to that URL fails.
		var tServer = new TimeServer();
		string tUrl = tServer.Url;
		tServer.Stop();
		ServerTime tServerTime = UnityEngine.Object.FindObjectOfType<ServerTime>();
		tServerTime.url = tUrl;
		Text tFailText = new GameObject("Fail").AddComponent<Text>();
		ServerTime.setFailText(tFailText);
		bool tFailed = false;

		// With these arguments the fail text shows the try number after each failed try. The fail
		// action runs only after the second try, roughly 1.2 s in.
		ServerTime.refreshServerTime(s => { }, () => tFailed = true, 2, 0.5f);
		World.Run(World.Frame);
		Assert.Equal("통신 실패(1)", tFailText.text);
		World.Run(0.6f);
		Assert.Equal("통신 실패(2)", tFailText.text);
		Assert.False(tFailed);
		World.Run(0.6f);
		Assert.True(tFailed);
		// The fail text is shared static state, so it is cleared for later tests.
		ServerTime.setFailText(null);
	}

	[Fact]
	public void J18_EveryStepKindLandsOnItsEndValue()
	{
		World.Boot();
		Image tImage = null;
		SpriteRenderer tSprite = null;
		Text tText = null;
		// The target carries an Image, a SpriteRenderer and a Text, so fade steps of all three
		// kinds can act on one object.
		GameObject tTarget = build("Target", o =>
		{
			tImage = o.AddComponent<Image>();
			tSprite = o.AddComponent<SpriteRenderer>();
			tText = o.AddComponent<Text>();
		});
		ActionManager tManager = build("Manager", o => o.AddComponent<ActionManager>()).GetComponent<ActionManager>();
		var tCalled = new System.Collections.Generic.List<string>();
		float tLastValue = -1f;

		// The steps run one after another on one action. Only end values are asserted, so 4 s is
		// run to let every step finish.
		ActionData tData = tManager.addAction();
		tData.addMoveFromTo(tTarget, 0.2f, Vector3.zero, new Vector3(10f, 0f), ActionBase.TimeFuncType.kEaseInCubic);
		tData.addMoveFromTo(tTarget, 0.2f, Vector3.zero, new Vector3(0f, 5f), ActionBase.TimeFuncType.kDefault, false);
		tData.addCallFunc(() => tCalled.Add("call"));
		tData.addDelayTime(0.2f, () => tCalled.Add("delay"));
		tData.addSwapFromTo(tTarget, 0.2f, Vector3.zero, new Vector3(1f, 1f), new Vector3(2f, 2f, 1f));
		tData.addFallFromTo(tTarget, new Vector3(1f, 1f), new Vector3(1f, -100f));
		tData.addFadeFromTo(tImage, 0.2f, Color.white, Color.clear, ActionBase.TimeFuncType.kEaseOutCubic);
		tData.addScaleFromTo(tTarget, 0.2f, Vector3.zero, new Vector3(3f, 3f, 1f));
		tData.addRotateFromTo(tTarget, 0.2f, Vector3.zero, new Vector3(0f, 0f, 90f));
		tData.addSizeFromTo(tTarget, 0.2f, Vector2.zero, new Vector2(50f, 60f));
		tData.addBezierMove(tTarget, 0.2f, Vector3.zero, new Vector3(0f, 10f), new Vector3(10f, 10f), new Vector3(10f, 0f), ActionBase.TimeFuncType.kDefault, true);
		tData.addVecFallFromTo(tTarget, new Vector3(0f, 0f), new Vector3(20f, 0f), new Vector3(100f, 50f), -500f);
		tData.addFadeFromToSpriteRenderer(tSprite, 0.2f, Color.white, new Color(1f, 1f, 1f, 0.5f));
		tData.addFadeFromToText(tText, 0.2f, Color.white, new Color(1f, 1f, 1f, 0.25f));
		tData.addGradationValue(0.2f, 1f, 4f, v => tLastValue = v);
		tData.onAction();
		World.Run(4f);

		// Only the call step and the delay step add names, so each fires once and in step order.
		Assert.Equal(new[] { "call", "delay" }, tCalled);
		// The last step that moves the object is the vector fall to (20, 0), so its end position
		// replaces those of the earlier moves.
		Assert.Equal(new Vector3(20f, 0f), tTarget.transform.localPosition);
		Assert.Equal(new Vector3(3f, 3f, 1f), tTarget.transform.localScale);
		Assert.Equal(-90f, tTarget.transform.localEulerAngles.z, 3);
		Assert.Equal(new Vector2(50f, 60f), ((RectTransform)tTarget.transform).sizeDelta);
		Assert.Equal(0f, tImage.color.a);
		Assert.Equal(0.5f, tSprite.color.a);
		Assert.Equal(0.25f, tText.color.a);
		// The gradation step's last callback reports its end value, 4.
		Assert.Equal(4f, tLastValue);
		// Once every step has ended, the manager reports no running action.
		Assert.False(tManager.isActing());
	}

	[Fact]
	public void J18_LeftoverTimeCarriesToTheNextStepAndClearStopsAll()
	{
		World.Boot();
		GameObject tTarget = new GameObject("Target");
		ActionManager tManager = build("Manager", o => o.AddComponent<ActionManager>()).GetComponent<ActionManager>();
		ActionData tData = tManager.addAction();
		// Worked numbers: the 0.15 s frame ends the first 0.1 s move exactly at 10 and keeps the
		// 0.05 s it did not use. The next 0.03 s frame adds to that, reaching 0.08 of 0.1 s into
		// the second move, so x = 10 + 0.8 × 10 = 18.
		tData.addMoveFromTo(tTarget, 0.1f, Vector3.zero, new Vector3(10f, 0f));
		tData.addMoveFromTo(tTarget, 0.1f, new Vector3(10f, 0f), new Vector3(20f, 0f));
		tData.onAction();
		EngineHost.Frame(0.15f);
		Assert.Equal(10f, tTarget.transform.localPosition.x, 3);
		EngineHost.Frame(0.03f);
		Assert.Equal(18f, tTarget.transform.localPosition.x, 3);

		// Clearing stops the move where it stands, so a later frame leaves x at 18.
		tManager.clearAllAction();
		EngineHost.Frame(0.05f);
		Assert.Equal(18f, tTarget.transform.localPosition.x, 3);
		Assert.False(tManager.isActing());
	}

	[Fact]
	public void J20_ScreenFitsTallAndWideScreensInBothOrientations()
	{
		World.Boot();
		// The screen setup runs only once unless this private static flag is reset, so each case
		// clears it through reflection before building.
		FieldInfo tInited = typeof(ScreenSizeSetting).GetField("isInitedScreenSize", BindingFlags.NonPublic | BindingFlags.Static);
		(int, int, bool, Vector2, Vector2, float)[] tCases =
		{
			(1080, 1920, true, new Vector2(640f, 1137.778f), new Vector2(758.5185f, 1137.778f), 568.8889f),
			(1536, 2048, true, new Vector2(720f, 960f), new Vector2(720f, 960f), 5f),
			(1920, 1080, false, new Vector2(1137.778f, 640f), new Vector2(1137.778f, 640f), 5f),
			(2048, 1536, false, new Vector2(960f, 720f), new Vector2(1080f, 720f), 360f),
		};
		try
		{
			// Worked numbers: a 1080 × 1920 portrait screen keeps 640 units of width, so its
			// height is 640 × 1920 / 1080 = 1137.778 and the orthographic size is half of that. A
			// 2048 × 1536 landscape screen keeps 720 units of height, giving 720 × 2048 / 1536 =
			// 960 and an orthographic size of 360.
			foreach (var (tWidth, tHeight, tPortrait, tScreenSize, tCanvasSize, tOrthographicSize) in tCases)
			{
				Screen.width = tWidth;
				Screen.height = tHeight;
				tInited.SetValue(null, false);
				GameObject tCamera = new GameObject("Camera");
				tCamera.AddComponent<Camera>();
				GameObject tCanvas = new GameObject("Canvas");
				build("Fit", o =>
				{
					ScreenSizeSetting tFit = o.AddComponent<ScreenSizeSetting>();
					tFit.uIsPortrait = tPortrait;
					tFit.uCameras = new System.Collections.Generic.List<GameObject> { tCamera };
					tFit.uCanvases = new System.Collections.Generic.List<GameObject> { tCanvas };
					tFit.uBasePositions = new System.Collections.Generic.List<Vector3> { new Vector3(0f, 0f, -10f) };
				});
				EngineHost.Frame(World.Frame);
				Assert.Equal(tScreenSize.x, ScreenSizeSetting.ScreenSize.x, 2);
				Assert.Equal(tScreenSize.y, ScreenSizeSetting.ScreenSize.y, 2);
				Assert.Equal(tCanvasSize.x, ((RectTransform)tCanvas.transform).sizeDelta.x, 2);
				Assert.Equal(tCanvasSize.y, ((RectTransform)tCanvas.transform).sizeDelta.y, 2);
				Assert.Equal(tOrthographicSize, tCamera.GetComponent<Camera>().orthographicSize, 2);
			}
		}
		finally
		{
			// The screen size other tests expect is restored, and the flag is cleared again.
			Screen.width = 1080;
			Screen.height = 1920;
			tInited.SetValue(null, false);
			World.Fresh();
		}
	}

	[Fact]
	public void J21_DimmedPiecesTileTheScreenAroundTheHole()
	{
		World.Boot();
		SliceDimmed tDimmed = null;
		build("Dimmed", o =>
		{
			tDimmed = o.AddComponent<SliceDimmed>();
			tDimmed.uActionManager = o.AddComponent<ActionManager>();
			// Each public Image field of SliceDimmed gets its own child piece, so the test needs
			// no list of piece names.
			foreach (FieldInfo tField in typeof(SliceDimmed).GetFields().Where(f => f.FieldType == typeof(Image)))
			{
				var tPiece = new GameObject(tField.Name);
				tPiece.transform.SetParent(o.transform, false);
				tField.SetValue(tDimmed, tPiece.AddComponent<Image>());
			}
		});
		// The hole is 200 × 100, centred on the origin.
		var tRect = new Rect(-100f, -50f, 200f, 100f);
		Vector2 tScreen = ScreenSizeSetting.ScreenSize;

		// Shown with true, the centre piece is visible. The three widths across the middle row and
		// the three heights down the middle column each add up to the screen size, so the pieces
		// cover the screen.
		tDimmed.show(tRect, true);
		Assert.True(tDimmed.uCenter.gameObject.activeSelf);
		Assert.Equal(tScreen.x, tDimmed.uLeftCenter.rectTransform.sizeDelta.x + tDimmed.uCenter.rectTransform.sizeDelta.x + tDimmed.uRightCenter.rectTransform.sizeDelta.x, 2);
		Assert.Equal(tScreen.y, tDimmed.uCenterTop.rectTransform.sizeDelta.y + tDimmed.uCenter.rectTransform.sizeDelta.y + tDimmed.uCenterDown.rectTransform.sizeDelta.y, 2);

		// Shown with false, the centre piece is hidden and the pieces start from zero size,
		// reaching their end sizes within 0.6 s.
		tDimmed.show(tRect, false);
		Assert.False(tDimmed.uCenter.gameObject.activeSelf);
		Assert.Equal(Vector2.zero, tDimmed.uLeftTop.rectTransform.sizeDelta);
		World.Run(0.6f);
		// Worked numbers: the left piece is half the screen width plus x = -100, which is the gap
		// from the screen's left edge to the hole. The top piece is half the height minus the
		// hole's top at 50.
		Assert.Equal(tScreen.x * 0.5f + tRect.x, tDimmed.uLeftCenter.rectTransform.sizeDelta.x, 2);
		Assert.Equal(tScreen.y * 0.5f - (tRect.y + tRect.height), tDimmed.uCenterTop.rectTransform.sizeDelta.y, 2);
		tDimmed.hide();
		Assert.False(tDimmed.gameObject.activeSelf);
	}

	[Fact]
	public void J22_ParticlesMoveSpinFadeAndTheEmitterRemovesItself()
	{
		World.Boot();
		GameObject tPrefab = new GameObject("Particle");
		tPrefab.SetActive(false);
		tPrefab.AddComponent<SpriteRenderer>();
		tPrefab.AddComponent<ActionManager>();
		Resources.Add("Prefabs/Particle", tPrefab);
		tPrefab.SetActive(true);

		CVParticle tEmitter = null;
		build("Emitter", o =>
		{
			tEmitter = o.AddComponent<CVParticle>();
			tEmitter.uParticlePrefab = tPrefab.GetComponent<SpriteRenderer>();
			// Two turns of three particles give the six children counted at 0.25 s.
			tEmitter.uEmitTurnCount = 2;
			tEmitter.uEmitParticleCount = 3;
			// Every particle lives uBaseLifeTime, 1 s, and fades over its second half.
			tEmitter.uRandomLifeTime = 0f;
		});
		// Timeline: by 0.65 s the first particle has moved and turned, and by 0.95 s it is past
		// half its life with its alpha lowered. By 1.65 s all particles are gone, and one frame
		// later no CVParticle is left.
		World.Run(0.25f);
		Assert.Equal(6, tEmitter.transform.childCount);
		SpriteRenderer tParticle = tEmitter.transform.GetChild(0).GetComponent<SpriteRenderer>();
		Vector3 tPosition = tParticle.transform.localPosition;
		Vector3 tAngles = tParticle.transform.localEulerAngles;
		World.Run(0.4f);
		Assert.NotEqual(tPosition, tParticle.transform.localPosition);
		Assert.NotEqual(tAngles, tParticle.transform.localEulerAngles);
		World.Run(0.3f);
		Assert.InRange(tParticle.color.a, 0f, 0.9f);
		World.Run(0.7f);
		Assert.Equal(0, tEmitter.transform.childCount);
		World.Run(World.Frame);
		Assert.Null(UnityEngine.Object.FindObjectOfType<CVParticle>());
	}

	[Fact]
	public void J23_CountingLabelCountsToTheNewValue()
	{
		World.Boot();
		Text tText = null;
		TextCountingAnimation tCounting = null;
		build("Count", o =>
		{
			tText = o.AddComponent<Text>();
			tCounting = o.AddComponent<TextCountingAnimation>();
		});
		// initValue sets the text at once, without counting.
		tCounting.initValue(10);
		Assert.Equal("10", tText.text);
		tCounting.changeValue(20);
		// Part way through counting from 10 to 20 the label shows a value from 13 to 17. By 0.55 s
		// it shows 20, so the count ends within that time.
		World.Run(0.25f);
		Assert.InRange(int.Parse(tText.text), 13, 17);
		World.Run(0.3f);
		Assert.Equal("20", tText.text);

		// Large values are written in full digits: 3 × 10^20 shows as 3 followed by twenty zeros.
		tCounting.initValue(new BigFloat(1f, 20));
		tCounting.changeValue(new BigFloat(3f, 20));
		World.Run(0.6f);
		Assert.Equal("300000000000000000000", tText.text);
	}

	[Fact]
	public void J24_StageValuesGrowByTheirPowersAndRandomFactorsStayInRange()
	{
		World.Boot();
		// getStageRate(12) is 1.1 to the 14th power, so its exponent is the stage plus 2.
		Assert.Equal(Math.Pow(1.1, 14), LevelToValue.getStageRate(12).FloatValue, 4);
		// For stage 51 the candy is 20 × 1.1^50 ≈ 2347.8, kept as about 2.3478 with a point value
		// of 3.
		Assert.Equal(20.0 * Math.Pow(1.1, 50) / 1e3, LevelToValue.getStageMonsterCandy(51, false).FloatValue, 3);
		Assert.Equal(3, LevelToValue.getStageMonsterCandy(51, false).PointValue);
		Assert.Equal(10.0 * Math.Pow(1.1, 2) / 10, LevelToValue.getBossHpRate(10).FloatValue, 4);
		// Whole powers are multiplied out, so 10^3 gives 1000, while a negative exponent gives 0.
		Assert.Equal(1000f, PowValue.getPowValue(10f, 3));
		Assert.Equal(0f, PowValue.getPowValue(2f, -1));
		// 2.5 cubed is 15.625, which shows as 15.62 with two decimals.
		Assert.Equal("15.62", PowValue.getPowValue(new BigFloat(2.5f), 3).toStr(false, true));

		// Each of the 200 draws must stay inside its range, allowing 1e-5 of slack for float
		// rounding.
		for (int i = 0; i < 200; ++i)
		{
			Assert.InRange(RandomValue.getRandom0_7To1_3(), 0.7f - 1e-5f, 1.3f + 1e-5f);
			Assert.InRange(RandomValue.getRandom0_95To1_05(), 0.95f - 1e-5f, 1.05f + 1e-5f);
			Assert.InRange(RandomValue.getRandom0To100(), 0f, 100f);
			// Dividing the stage HP by the stage rate leaves only the random part. Once its power
			// of ten is applied, that part must lie between 70 and 130.
			BigFloat tHp = LevelToValue.getStageMonsterHp(12) / LevelToValue.getStageRate(12);
			Assert.InRange(tHp.FloatValue * Math.Pow(10, tHp.PointValue), 70.0 - 1e-3, 130.0 + 1e-3);
		}
	}

	[Fact]
	public void J24_BigFloatKeepsItsNumbersPastFloatRange()
	{
		var tBig = new BigFloat(1f);
		// 1.1^1000 is about 2.47 × 10^41, past float's limit near 3.4 × 10^38. The point value
		// still holds it as exponent 41.
		for (int i = 0; i < 1000; ++i) tBig *= new BigFloat(1.1f);
		Assert.Equal(41, tBig.PointValue);
		Assert.True(tBig > new BigFloat(9f, 40));
		// -5 is less than 0.001 even though its exponent is larger, so the sign is compared before
		// the exponent.
		Assert.True(new BigFloat(-5f) < new BigFloat(1f, -3));
		// Adding 1 to 10^20 leaves it unchanged, because the float part cannot hold a difference
		// that small.
		Assert.True(new BigFloat(1f, 20) + new BigFloat(1f) == new BigFloat(1f, 20));
		// Across these three cases, toStr's first flag picks the exponent form and the second
		// shows two decimals.
		Assert.Equal("1234", new BigFloat(1234f).toStr(false, false));
		Assert.Equal("12.50", new BigFloat(12.5f).toStr(false, true));
		Assert.Equal("2.5E+45", new BigFloat(2.5f, 45).toStr(true, false));
	}

	[Fact]
	public void J25_ResourcesCacheLoadsByPathFolderAndHash()
	{
		World.Boot();
		// The cache returns the same object that Resources.Load gives for that path.
		Assert.Same(Resources.Load<Sprite>("stageOpen"), ResourcesCache.Sprite.loadSprite("stageOpen"));
		Resources.Add("Icons/a", new Sprite("a", 200f, 100f));
		Resources.Add("Icons/b", new Sprite("b", 50f, 100f));
		Assert.Equal("b", ResourcesCache.Sprite.loadSprite("Icons", "b").name);
		Assert.Equal("a", ResourcesCache.Sprite.loadSprite("Icons", "a").name);
		// Worked numbers: a 200 × 100 sprite fitted to 10 keeps its aspect and becomes 10 × 5, and
		// a 50 × 100 sprite becomes 5 × 10. In both, the longer side gets the given size.
		Assert.Equal(new Vector2(10f, 5f), ResourcesCache.Sprite.getSpriteSizeToImageSize(Resources.Load<Sprite>("Icons/a"), 10f));
		Assert.Equal(new Vector2(5f, 10f), ResourcesCache.Sprite.getSpriteSizeToImageSize(Resources.Load<Sprite>("Icons/b"), 10f));

		GameObject tStar = ResourcesCache.GameObject.loadGameObject("Prefabs/Star");
		// Loading by the path's hash gives the same prefab as loading by the path.
		Assert.Same(tStar, ResourcesCache.GameObject.loadGameObject("Prefabs/Star".GetHashCode()));
		// A missing path and an unknown hash both throw NullReferenceException rather than
		// returning null.
		Assert.Throws<NullReferenceException>(() => ResourcesCache.GameObject.loadGameObject("Prefabs/None"));
		Assert.Throws<NullReferenceException>(() => ResourcesCache.GameObject.loadGameObject(12345));
		var tSkeleton = new SkeletonDataAsset();
		Resources.Add("Spine/Star", tSkeleton);
		Assert.Same(tSkeleton, ResourcesCache.SkeletonDataAsset.loadSkeletonDataAsset("Spine/Star"));
		Assert.Same(tSkeleton, ResourcesCache.SkeletonDataAsset.loadSkeletonDataAsset("Spine/Star".GetHashCode()));

		AudioSource tSource = new GameObject("Source").AddComponent<AudioSource>();
		// The clip waits 0.5 s: the source is still silent at 0.3 s, and by 0.7 s it is playing
		// the cached clip of that name, looping.
		ResourcesCache.AudioClip.play("Birth", true, 0.5f, tSource);
		World.Run(0.3f);
		Assert.False(tSource.isPlaying);
		World.Run(0.4f);
		Assert.True(tSource.isPlaying);
		Assert.True(tSource.loop);
		Assert.Same(ResourcesCache.AudioClip.loadAudioClip("Birth"), tSource.clip);
	}

	[Fact]
	public void J26_ConstantsAreBuiltAtStartAndKeyNamesEncryptedOnce()
	{
		World.Boot();
		// The NCE members from int0 - 1 to int0 + 10 lie in order, and each gives the int equal to
		// its offset, from -1 to 10.
		for (int i = -1; i <= 10; ++i) Assert.Equal(i, CET.getInt((NCE)((int)NCE.int0 + i)));
		Assert.Equal(0.001f, CET.getFloat(NCE.float0_001), 5);
		Assert.Equal(0.3f, CET.getFloat(NCE.float0_3), 5);
		Assert.Equal(-1f, CET.getFloat(NCE.float_1));
		Assert.Equal(1000f, CET.getFloat(NCE.float1000));
		Assert.Equal(1.05f, CET.getFloat(NCE.float1_05), 5);
		Assert.Equal(1.15f, CET.getFloat(NCE.float1_15), 5);
		Assert.Equal(1.2f, CET.getFloat(NCE.float1_2), 5);
		Assert.Equal(1.5f, CET.getFloat(NCE.float1_5), 5);
		// The key-name constant equals encrypt("IsOpen"), the same cipher the save files use.
		Assert.Equal(DataController.encrypt("IsOpen"), CET.kIsOpen);
	}

	[Fact]
	public void J27_StarEffectPlaysStartAndHidesWhenItEnds()
	{
		World.Boot();
		StarEffect tEffect = null;
		GameObject tObject = build("Effect", o =>
		{
			tEffect = o.AddComponent<StarEffect>();
			tEffect.uSkeleton = o.AddComponent<SkeletonAnimation>();
		});
		// The object is turned off first, so show has to turn it back on.
		tObject.SetActive(false);
		tEffect.show();
		// At 0.2 s the start animation is running on track 1. Once the 0.5 s set in
		// Spine.AnimationState.AnimationLength has passed, the effect deactivates its object.
		World.Run(0.2f);
		Assert.Equal("start", tEffect.uSkeleton.state.GetCurrentName(1));
		Assert.True(tObject.activeSelf);
		World.Run(0.5f);
		Assert.False(tObject.activeSelf);

		// A second show on the same effect plays and hides again, so the effect can be reused
		// after hiding.
		tEffect.show();
		World.Run(0.2f);
		Assert.True(tObject.activeSelf);
		World.Run(0.5f);
		Assert.False(tObject.activeSelf);
	}
}
