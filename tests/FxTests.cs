/*
 * Tests for effects, helpers and the global holders, each run inside a Play that a using block
 * disposes. UnityHost.Frame steps frames and Play.Wait advances time, so the assertions pin down
 * what has happened after a given number of frames or seconds. Reflection helpers reach non-public
 * members. Most board tests start from GameWithBottles, which clears the grid and places chosen
 * bottles before any ability is used. Destroyed Unity objects compare equal to null and convert to
 * false, and several assertions rely on that.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class FxTests
{
	/// <summary>
	/// Finds an instance method by name, public or not, and invokes it. If no method has that name,
	/// GetMethod returns null and Invoke throws a NullReferenceException. Overloads with the same
	/// name make GetMethod throw AmbiguousMatchException.
	/// </summary>
	static object Call(object o, string m, params object[] a) { return o.GetType().GetMethod(m, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(o, a); }
	/// <summary>
	/// Works like Call, but for fields. The value must be assignable to the field's type, or
	/// SetValue throws.
	/// </summary>
	static void Set(object o, string f, object v) { o.GetType().GetField(f, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, v); }
	static GameObject F(string path) { return GameObject.Find(path); }
	/// <summary>
	/// A count of zero or less steps no frames.
	/// </summary>
	static void Frames(int n) { for (int i = 0; i < n; i++) UnityHost.Frame(); }

	// Game scene with 100 coins and only the given bottles (x, y, generation triples).
	static Play GameWithBottles(params int[] cells)
	{
		Play p = new Play(Scenes.GameScene);
		p.ClearBoard();
		// Reads cells three at a time as x, y, generation. For example, (0, 0, 3, 1, 0, 2) puts
		// generation 3 at (0,0) and generation 2 at (1,0). A length that is not a multiple of
		// three indexes past the end and throws.
		for (int i = 0; i < cells.Length; i += 3) Grid.instance[cells[i], cells[i + 1]].CreateElement(cells[i + 2]);
		ProfileManager.Instance.SaveCoins(100, true);
		// The short wait lets the new bottles settle before a test acts on them.
		p.Wait(0.1f);
		return p;
	}

	[Fact]
	public void FxTransformLinesPlayAtTheirOffsetsAndTheFxLeavesAfterItsClip()
	{
		// Sets up four bottles. Tapping (0,0) with Transform is expected to spawn three effect
		// children.
		using (Play p = GameWithBottles(0, 0, 3, 1, 0, 2, 5, 0, 5, 0, 1, 1))
		{
			p.Click("UI/AbilityBar/TransformBtn");
			Scenes.Tap(0, 0);
			Frames(3);
			// The children are kept in a list so they can still be checked after they are
			// destroyed. Each entry then compares equal to null.
			List<Transform> fx = F("Abilities/Transform").transform.Cast<Transform>().ToList();
			Assert.Equal(3, fx.Count);
			Assert.True(fx[0].FindChild("Line").animation.isPlaying);
			// The second line waits for its offset, so neither its line nor its root plays yet.
			// After 0.3 s both do.
			Assert.False(fx[1].FindChild("Line").animation.isPlaying);
			Assert.False(fx[1].animation.isPlaying);
			p.Wait(0.3f);
			Assert.True(fx[1].FindChild("Line").animation.isPlaying && fx[1].animation.isPlaying);
			// The third line's controller stays disabled even after the others have started.
			Assert.False(fx[2].FindChild("Line").GetComponent<AnimationController>().enabled);
			p.Wait(2.5f);
			Assert.True(fx.All(t => t == null));
		}
	}

	[Fact]
	public void FxAnimationControllerWaitsThenLoopsOrDestroysAsSet()
	{
		using (Play p = new Play(Scenes.GameScene))
		{
			// All three controllers share a 0.5 s start delay. Controller 0 loops and would
			// destroy its object, controller 1 destroys its object when it completes, and
			// controller 2 removes only its own component.
			AnimationController[] c = new AnimationController[3];
			for (int i = 0; i < 3; i++)
			{
				GameObject fx = (GameObject)Object.Instantiate(TransformAbility.instance.TransformFxPrefab);
				c[i] = fx.transform.FindChild("Line").GetComponent<AnimationController>();
				c[i].startTimeOut = 0.5f;
				Set(c[i], "loopAnimationClip", i == 0);
				// loopAnimationClip and destroyGoOnComplete are non-public, so they are set by
				// reflection. destroyComponentOnComplete is public.
				Set(c[i], "destroyGoOnComplete", i < 2);
				c[i].destroyComponentOnComplete = i == 2;
				c[i].enabled = true;
			}
			// At 0.45 s the delay has not run out. At 0.55 s it has, and the clip is playing.
			p.Wait(0.45f);
			Assert.False(c[0].animation.isPlaying);
			p.Wait(0.1f);
			Assert.True(c[0].animation.isPlaying);
			p.Wait(0.4f);
			Assert.True(c[1] && c[2]);
			p.Wait(0.15f);
			// By about 1.1 s, controller 1's object is gone and controller 2 is gone. Controller
			// 2's object still exists, because only the component was removed.
			Assert.False(c[1].gameObject || c[2]);
			Assert.True(c[2].gameObject);
			p.Wait(2f);
			// The looping controller never completes, so destroyGoOnComplete never removes it.
			Assert.True(c[0]);
		}
	}

	[Fact]
	public void FxDynamiteCloneStartsThenIdlesAndItsEndDiesAfterItsClip()
	{
		using (Play p = GameWithBottles(2, 2, 1, 5, 5, 3))
		{
			p.Click("UI/AbilityBar/DynamiteBtn");
			Scenes.Tap(2, 2);
			UnityHost.Frame();
			// Instantiate appends "(Clone)" to the name, and the effect is created as a root
			// object.
			DynamiteFX fx = F("DynamiteFX(Clone)").GetComponent<DynamiteFX>();
			Animation start = fx.transform.FindChild("Start").animation;
			fx.PlayBornAnimation(0);
			Frames(2);
			Assert.True(start["MainBoomStart(4)"].enabled);
			p.Wait(1f);
			Assert.True(start["MainBoomIdle(4)"].enabled);
			fx.PlayDieAnimation();
			p.Wait(0.6f);
			// After the die animation, the End child is expected to be removed within 0.6 s, with
			// nothing written to the error log.
			Assert.Null(fx.transform.FindChild("End"));
			Assert.Empty(UnityHost.Errors);
		}
	}

	[Fact]
	public void FxKnightIdlesThreeTimesAtDoubleSpeedBetweenActionsAndRecordsAQueue()
	{
		using (Play p = new Play())
		{
			// The knight starts inactive, and GameObject.Find skips inactive objects, so it is
			// reached through Transform.FindChild. idleCount is set before activation so that it
			// applies from the first cycle.
			GameObject knight = F("UI/Screens/General").transform.FindChild("Knight").gameObject;
			Animation a = knight.transform.FindChild("Axis").animation;
			a.GetComponent<IdleActionRotator>().idleCount = 1;
			knight.active = true;
			List<string> plays = new List<string>();
			List<int> lengths = new List<int>();
			string last = null;
			for (int i = 0; i < 300; i++)
			{
				UnityHost.Frame();
				string now = a.Cast<AnimationState>().Where(s => s.enabled).Select(s => s.name).FirstOrDefault();
				// A new play is counted when a frame has an enabled clip after a frame with none.
				// Two clips back to back with no empty frame between them merge into one entry.
				// lengths holds the frame count of each play.
				if (now != null && last == null) { plays.Add(now); lengths.Add(0); }
				if (now != null) lengths[lengths.Count - 1]++;
				last = now;
			}
			// The first letters of the clips must read three idles, then an A or W clip
			// alternating with single idles. lengths[4] is therefore an idle, and it must last 14
			// to 16 frames.
			Assert.Matches("^III[AW]I[AW]I[AW]", string.Concat(plays.Select(s => s[0])));
			Assert.InRange(lengths[4], 14, 16);

			AnimationCustomRun rec = a.GetComponent<AnimationCustomRun>();
			// Recording is switched on, two entries are picked, then recording is switched off and
			// the queue is replayed. The test expects Attack to play first, then the Shadow child,
			// then Wave.
			Set(rec, "isRecording", true);
			Call(rec, "switchRecording");
			Call(rec, "playSelected", new bool[] { false, true, false });
			Call(rec, "playSelected", new bool[] { false, false, true });
			Set(rec, "isRecording", false);
			Call(rec, "playQueue");
			UnityHost.Frame();
			Assert.True(a["Attack"].enabled);
			p.Wait(0.6f);
			Assert.True(a.transform.FindChild("Shadow").animation.isPlaying);
			p.Wait(0.3f);
			Assert.True(a["Wave"].enabled);
		}
	}

	[Fact]
	public void FxRaysTurnAroundYAtTheirSpeed()
	{
		using (Play p = new Play())
		{
			Transform rays = F("UI/Screens/DailyBonus/Rays").transform;
			float y = rays.eulerAngles.y;
			p.Wait(1f);
			// Adding 360 before the modulo keeps the change in range across the wrap. For example,
			// 350 to 80 gives (80 - 350 + 360) % 360 = 90.
			Assert.InRange((rays.eulerAngles.y - y + 360f) % 360f, 88f, 92f);
			Assert.Equal(0f, rays.eulerAngles.x, 2);
		}
	}

	[Fact]
	public void FxBillboardFacesTheCameraAndUprightHoldsOnlyXAndZ()
	{
		using (Play p = new Play(Scenes.GameScene))
		{
			Transform b = F("FX/Billboard").transform, u = F("FX/Upright").transform;
			b.position = new Vector3(3f, 0f, 2f);
			u.eulerAngles = new Vector3(30f, 40f, 50f);
			UnityHost.Frame();
			Vector3 to = (Camera.mainCamera.transform.position - b.position).normalized;
			// The billboard's forward axis must point at the camera. Upright reduces (30, 40, 50)
			// to (0, 40, 0).
			Assert.True(Vector3.Distance(to, b.rotation * Vector3.forward) < 0.001f);
			Assert.True(Vector3.Distance(new Vector3(0f, 40f, 0f), u.eulerAngles) < 0.01f);
			b.GetComponent<LookInCamera>().forwardAxis = LookInCamera.AdvancedAxis.minusX;
			UnityHost.Frame();
			// With forwardAxis set to minusX, the test expects the billboard's right axis, not its
			// forward axis, to point at the camera.
			Assert.True(Vector3.Distance(to, b.rotation * Vector3.right) < 0.001f);
		}
	}

	[Fact]
	public void FxSizeWarnScalesToAspectAndCameraSize()
	{
		using (Play p = new Play(Scenes.GameScene))
		{
			Transform fx = F("UI/SizeWarn/FX").transform;
			UnityHost.SetScreen(640, 960, ScreenOrientation.Portrait);
			// The half-second wait gives the effect time to rescale after the screen change.
			p.Wait(0.5f);
			Assert.True(Vector3.Distance(new Vector3(0.375f, 1f, 0.75f), fx.localScale) < 0.001f);
			UnityHost.SetScreen(960, 640, ScreenOrientation.LandscapeLeft);
			p.Wait(0.5f);
			Assert.True(Vector3.Distance(new Vector3(0.675f, 1f, 0.6f), fx.localScale) < 0.001f);
		}
	}

	[Fact]
	public void FxTabButtonsAreBlockedWhileTheWindowMoves()
	{
		using (Play p = new Play())
		{
			p.Click("UI/Screens/General/LeaderboardsBtn");
			GameObject tabs = F("UI/TabbedWindow/TabButtons");
			// While the window is still, the TabButtons collider stays off. Clicking a tab turns
			// it on, which blocks the buttons and disables TabBtn0. After 0.5 s both return to
			// normal.
			Assert.False(tabs.collider.enabled);
			tabs.transform.FindChild("TabBtn1").SendMessage("OnClick");
			Assert.True(tabs.collider.enabled);
			Assert.False(tabs.transform.FindChild("TabBtn0").collider.enabled);
			p.Wait(0.5f);
			Assert.False(tabs.collider.enabled);
			Assert.True(tabs.transform.FindChild("TabBtn0").collider.enabled);
		}
	}

	[Fact]
	public void FxLevelUpFadesInTheNoticeAndTurnsItsPanelOffAfterFadingOut()
	{
		using (Play p = new Play())
		{
			// Stored quest state: two quests are bought and awarded, and the Turns quest has a
			// count of 9. The taps at (0,1) and (1,1) are then expected to bring up the level-up
			// notice.
			PlayerPrefs.SetString("Quests", "{\"CurrentSet\":1,\"Quests\":{\"1_0_Match\":{\"Bought\":true,\"AwardGained\":true},\"1_1_Turns\":{\"Count\":9},\"1_2_Score\":{\"Bought\":true,\"AwardGained\":true}}}");
			p.Click("UI/Screens/General/LobbyBtn");
			p.Click("UI/Screens/Lobby/PlayBtn");
			p.Wait(2);
			UIPanel panel = F("UI/FXBar/LevelUpFX").GetComponent<UIPanel>();
			GameObject tw = F("UI/FXBar/LevelUpFX/Tw");
			Assert.False(panel.enabled);
			p.Tap(0, 1);
			p.Tap(1, 1);
			Assert.True(panel.enabled);
			Assert.True(tw.IsVisible());
			Assert.False(F("UI/FXBar/LevelUpFX/Background").IsVisible());
			p.Wait(1.2f);
			Assert.False(tw.IsVisible());
			Assert.False(panel.enabled);
			// SetVisible(true) restores full alpha. After ResetVisibleState, SetVisible(true) no
			// longer shows the widget.
			tw.SetVisible(true);
			Assert.Equal(1f, tw.GetComponent<UIWidget>().color.a);
			tw.SetVisible(false);
			tw.ResetVisibleState();
			tw.SetVisible(true);
			Assert.False(tw.IsVisible());
			// SetColor on the panel object also recolors its child widgets, such as Title.
			panel.gameObject.SetColor(Color.red);
			Assert.Equal(Color.red, F("UI/FXBar/LevelUpFX/Title").GetComponent<UIWidget>().color);
		}
	}

	class Probe : Settings
	{
		/// <summary>
		/// Each field holds the Time.time of the matching override call. A value of -1 means the
		/// call never happened.
		/// </summary>
		public float set = -1f, off = -1f;
		protected override void SetSettings() { set = Time.time; }
		protected override void OffMessege() { off = Time.time; }
	}

	[Fact]
	public void FxSettingsApplyOnceAtTheirChosenTimeThenLeaveButManagedStays()
	{
		using (Play p = new Play(Scenes.GameScene))
		{
			Probe[] probes = new Probe[7];
			for (int w = 0; w < 7; w++)
			{
				GameObject go = new GameObject("Probe");
				// The object is kept inactive until `when` is set. Activation is what runs Awake
				// and OnEnable, and they must see the chosen value.
				go.active = false;
				probes[w] = go.AddComponent<Probe>();
				probes[w].when = (Settings.WhenEnum)w;
				go.active = true;
			}
			float t = Time.time;
			// Timing 0 applies at once and timing 6 calls OffMessege at once, while 1 to 5 have
			// not applied yet. One frame later, 1 to 4 have applied.
			Assert.Equal(t, probes[0].set);
			Assert.Equal(t, probes[6].off);
			Assert.True(probes.Skip(1).Take(5).All(x => x.set < 0f));
			UnityHost.Frame();
			Assert.True(probes.Skip(1).Take(4).All(x => x.set > t));
			p.Wait(1f);
			// After a second, only probe 5 is still alive, and it has neither applied nor been
			// turned off.
			Assert.Equal(new[] { false, false, false, false, false, true, false }, probes.Select(x => (bool)x));
			Assert.True(probes[5].set < 0f && probes[5].off < 0f);
		}
	}

	[Fact]
	public void FxHoldersAreReadyForTheBoardAndAReplayKeepsOneGlowHolder()
	{
		using (Play p = GameWithBottles(0, 0, 1))
		{
			// Runs a scripted session; its text output must contain no exception.
			Assert.DoesNotContain("Exception", p.Start("click UI/Screens/General/LobbyBtn", "click UI/Screens/Lobby/PlayBtn", "wait 1", "tap 0 1", "tap 1 1"));
			Assert.NotNull(Grid.instance[3, 3].transform.FindChild("CellUpDown(Clone)"));
			Assert.Same(F("FX").GetComponent<FXContainer>(), FXContainer.instance);
			Assert.Same(F("FX").GetComponent<DynamiteSettings>(), DynamiteSettings.instance);
			Grid.instance[5, 5].CreateChest(6, ChestType.Default, false);
			Assert.Equal(new Color(0f, 0f, 1f, 1f), Grid.instance[5, 5].element.GetComponent<Renderer>().materials[1].GetColor("_TintColor"));
			GlowContainer old = GlowContainer.instance;
			Application.LoadLevel(Scenes.GameScene);
			p.Wait(1f);
			// Counts the GlowContainer holders among the root objects after the scene reload.
			// There must be exactly one, newly created, and the static instance must point to it.
			GlowContainer[] all = UnityHost.Roots.Select(g => g.GetComponent<GlowContainer>()).Where(g => g != null).ToArray();
			Assert.Single(all);
			Assert.NotSame(old, all[0]);
			Assert.Same(all[0], GlowContainer.instance);
			Assert.Same(F("FX").GetComponent<FXContainer>(), FXContainer.instance);
		}
	}
}
