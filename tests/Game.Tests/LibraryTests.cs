/*
 * Exercises the helper library on its own: input pollers, the camera positioner and its applier,
 * the replacement-shader component, extension methods for transforms, rects, arrays, layout groups
 * and other Unity types, path and enum helpers, the logger, interpolation, ranges and sound
 * settings. Most tests call a helper with chosen inputs and compare the result with a value worked
 * out by hand. Many also check the log line a helper writes for bad input, through Logged and
 * Logs. Time-based helpers are driven with Host.Frame or Frames, so their expectations are stated
 * in frames.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Briletia.Attributes;
using Briletia.Cameras;
using Briletia.Extensions;
using Briletia.Graphics;
using Briletia.Helpers;
using Briletia.InputManagement;
using Briletia.Sound;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LibraryTests : TestHost
{
	/// <summary>
	/// Feeds the same held value for the given number of frames and records the frames on which the
	/// poller lets a value through, which means it returns something other than default.
	/// </summary>
	static List<int> PassingFrames<T>(InputPoller<T> poller, T value, int frames)
	{
		var passed = new List<int>();
		for (int frame = 0; frame < frames; frame++)
		{
			if (!poller.Update(value).Equals(default(T)))
				passed.Add(frame);
			Host.Frame();
		}
		return passed;
	}

	[Fact]
	public void Pollers_PassTheFirstValueAtOnceThenRepeatAfterTheInitialThenTheRepeatDelay()
	{
		// The first value passes at frame 0. With an initial delay of 0.11 and a repeat delay of
		// 0.05, the host's frames put the next passes at frames 6 and 9.
		var expected = new List<int> { 0, 6, 9 };
		Assert.Equal(expected, PassingFrames(new IntInputPoller(0.11f, 0.05f), 1, 12));
		Assert.Equal(expected, PassingFrames(new FloatInputPoller(0.11f, 0.05f), 0.5f, 12));
		var poller = new Vector2InputPoller(0.11f, 0.05f);
		Assert.Equal(expected, PassingFrames(poller, Vector2.one, 12));

		// Releasing to zero returns zero and resets the poller, so a new press passes at once.
		Assert.Equal(Vector2.zero, poller.Update(Vector2.zero));
		Assert.Equal(Vector2.one, poller.Update(Vector2.one));
	}

	[Fact]
	public void CameraPositioner_AddsSettingsOnceSetsOneAtOnceOrMovesThereThenCallsBack()
	{
		var camera = new GameObject("Camera", typeof(Camera), typeof(CameraPositioner));
		var positioner = camera.GetComponent<CameraPositioner>();
		var first = new CameraSetting(new Vector3(1, 2, 3), Quaternion.Euler(0, 90, 0), 40);

		// An equal setting is not added: AddSetting returns the existing index 0 and logs the
		// duplicate.
		Assert.Equal(0, positioner.AddSetting(first));
		Assert.Equal(0, positioner.AddSetting(new CameraSetting(new Vector3(1, 2, 3), Quaternion.Euler(0, 90, 0), 40)));
		Assert.True(Logged("Won't add position, duplicate"));
		Assert.Equal(1, positioner.AddSetting(new CameraSetting(new Vector3(0, 5, 0), Quaternion.identity, 60)));

		positioner.SetSetting(0);
		Assert.Equal(new Vector3(1, 2, 3), camera.transform.position);
		Assert.Equal(40, camera.GetComponent<Camera>().fieldOfView);

		bool arrived = false;
		// The callback runs only on arrival. After three frames the camera is partway, with y
		// between its old 2 and its new 5.
		positioner.TransitionToSetting(1, 0.1f, () => arrived = true);
		Frames(3);
		Assert.False(arrived);
		Assert.InRange(camera.transform.position.y, 2.01f, 4.99f);
		Frames(5);
		Assert.True(arrived);
		Assert.Equal(new Vector3(0, 5, 0), camera.transform.position);
		Assert.Equal(60, camera.GetComponent<Camera>().fieldOfView);

		// An index past the end is logged, and the camera stays where it was.
		positioner.SetSetting(2);
		Assert.True(Logged("Can't load setting at index '2'"));
		Assert.Equal(new Vector3(0, 5, 0), camera.transform.position);

		// A field of view of -1 means none is set, so both SetSetting and a transition leave the
		// camera's 60 as it was.
		var unsetFieldOfView = new CameraSetting(Vector3.zero, Quaternion.identity, -1);
		positioner.SetSetting(unsetFieldOfView);
		Assert.Equal(60, camera.GetComponent<Camera>().fieldOfView);
		positioner.TransitionToSetting(unsetFieldOfView, 0.1f);
		Frames(8);
		Assert.Equal(60, camera.GetComponent<Camera>().fieldOfView);
	}

	[Fact]
	public void CameraSettingApplier_AppliesItsSettingOnEnableThroughTheMainCamerasPositioner()
	{
		var camera = new GameObject("Main Camera", typeof(Camera), typeof(CameraPositioner));
		var holder = new GameObject("Applier");
		// The holder starts inactive, so the applier's OnEnable runs only at SetActive(true),
		// after Set has given it a setting and the event has a listener.
		holder.SetActive(false);
		var applier = holder.AddComponent<CameraSettingApplier>();
		applier.Set(new CameraSetting(new Vector3(0, 0, -10), Quaternion.identity, 50));
		bool started = false;
		applier.transitionStarted += () => started = true;

		holder.SetActive(true);
		Assert.True(started);
		Frames(110);
		Assert.Equal(new Vector3(0, 0, -10), camera.transform.position);

		// After Host.Reset no camera with a positioner exists, so a new applier logs the error
		// when it is enabled.
		Host.Reset();
		new GameObject("Lonely").AddComponent<CameraSettingApplier>();
		Assert.True(Logged("Can't apply transition, no CameraPositioner assigned!"));
	}

	[Fact]
	public void ApplyReplacementShader_RendersWithTheShaderWhileEnabled()
	{
		var go = new GameObject("Camera", typeof(Camera));
		// The camera stays inactive while the private fields are set through reflection, so
		// OnEnable sees the shader and tag when the camera is activated.
		go.SetActive(false);
		var apply = go.AddComponent<ApplyReplacementShader>();
		Shader shader = Shader.Find("Outline");
		SetField(apply, "_replacementShader", shader);
		SetField(apply, "_tag", "RenderType");

		go.SetActive(true);
		Assert.Same(shader, go.GetComponent<Camera>().replacementShader);
		Assert.Equal("RenderType", go.GetComponent<Camera>().replacementTag);
		apply.enabled = false;
		Assert.Null(go.GetComponent<Camera>().replacementShader);
	}

	/// <summary>
	/// Sets a private instance field by name. GetField returns null for an unknown name, and the
	/// call then throws NullReferenceException.
	/// </summary>
	static void SetField(object target, string name, object value)
		=> target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);

	[Fact]
	public void TransformExtensions_ListChildrenAndSetSingleAxes()
	{
		var parent = new GameObject("Parent").transform;
		for (int i = 0; i < 3; i++)
			new GameObject("Child" + i).transform.SetParent(parent);
		// Child1 is inactive, so GetChildren lists all three children while the active variants
		// give only two.
		parent.GetChild(1).gameObject.SetActive(false);

		Assert.Equal(new[] { "Child0", "Child1", "Child2" }, parent.GetChildren().Select(c => c.name));
		Assert.Equal(2, parent.GetActiveChildCount());
		Assert.Equal(new[] { "Child0", "Child2" }, parent.GetActiveChildren().Select(c => c.name));

		Transform child = parent.GetChild(0);
		// With the parent moved to x 10, setting the child's world Y and local Z gives world (10,
		// 2, 3) and local (0, 2, 3).
		parent.position = new Vector3(10, 0, 0);
		child.SetPosition(Axes.Y, 2);
		child.SetLocalPosition(Axes.Z, 3);
		Assert.Equal(new Vector3(10, 2, 3), child.position);
		Assert.Equal(new Vector3(0, 2, 3), child.localPosition);

		// World Y 90, then world X 30, then local Z 45 give Euler angles (30, 90, 45). Rounding to
		// three places drops float noise.
		child.SetRotation(Axes.Y, 90);
		child.SetRotation(Axes.X, 30);
		child.SetLocalRotation(Axes.Z, 45);
		Assert.Equal(new Vector3(30, 90, 45), Round(child.rotation.eulerAngles));
		child.SetLocalScale(Axes.X, 2);
		Assert.Equal(new Vector3(2, 1, 1), child.localScale);

		// Axis W doesn't exist for a position or a scale. Both calls change nothing and warn with
		// the child as context.
		child.SetPosition(Axes.W, 5);
		child.SetLocalScale(Axes.W, 5);
		Assert.Equal(new Vector3(10, 2, 3), child.position);
		Assert.Equal(new Vector3(2, 1, 1), child.localScale);
		Assert.Equal(2, Logs.Count(l => l.Level == "Warning" && l.Text.Contains("axis W") && l.Context == child));
	}

	static Vector3 Round(Vector3 v) => new Vector3(MathF.Round(v.x, 3), MathF.Round(v.y, 3), MathF.Round(v.z, 3));

	[Fact]
	public void RectTransformExtensions_SetSingleAxesAnchorsAndPivotAndGiveTheWorldRect()
	{
		var canvas = (RectTransform)new GameObject("Canvas", typeof(RectTransform)).transform;
		canvas.sizeDelta = new Vector2(200, 100);
		var panel = (RectTransform)new GameObject("Panel", typeof(RectTransform)).transform;
		// With false, the panel keeps its local values instead of its world position.
		panel.SetParent(canvas, false);

		// The canvas has no parent, so its rect is its 200 by 100 size delta around a centred
		// pivot, (-100, -50, 200, 100). Stretched over it with zero size delta, the panel starts
		// at the same rect. Moving the left edge in by 10 and the top edge down by 20 gives (-90,
		// -50, 190, 80).
		panel.SetAnchorMin(Anchors.BottomLeft);
		panel.SetAnchorMax(Anchors.TopRight);
		panel.SetSizeDelta(Axes.X, 0);
		panel.SetSizeDelta(Axes.Y, 0);
		panel.SetOffsetMin(Axes.X, 10);
		panel.SetOffsetMax(Axes.Y, -20);
		Assert.Equal(new Rect(-90, -50, 190, 80), panel.ToWorldSpaceRect());
		Assert.Equal(new Rect(-100, -50, 200, 100), canvas.ToWorldSpaceRect());

		// Top sets both anchors to (0.5, 1). The single-axis setters then change only x of the min
		// and y of the max.
		panel.SetUniformAnchors(Anchors.Top);
		Assert.Equal(new Vector2(0.5f, 1f), panel.anchorMin);
		Assert.Equal(new Vector2(0.5f, 1f), panel.anchorMax);
		panel.SetAnchorMin(Axes.X, 0.25f);
		panel.SetAnchorMax(Axes.Y, 0.75f);
		Assert.Equal(new Vector2(0.25f, 1f), panel.anchorMin);
		Assert.Equal(new Vector2(0.5f, 0.75f), panel.anchorMax);

		// Left is pivot (0, 0.5). The single-axis setters then change only pivot y and anchored x.
		panel.SetPivot(Anchors.Left);
		Assert.Equal(new Vector2(0f, 0.5f), panel.pivot);
		panel.SetPivot(Axes.Y, 1f);
		panel.SetAnchoredPosition(Axes.X, 7);
		Assert.Equal(new Vector2(0f, 1f), panel.pivot);
		Assert.Equal(7, panel.anchoredPosition.x);

		// Z on a two-axis size delta and W on the pivot are both refused, with a warning that uses
		// the panel as context.
		panel.SetSizeDelta(Axes.Z, 1);
		panel.SetPivot(Axes.W, 1);
		Assert.Equal(2, Logs.Count(l => l.Level == "Warning" && l.Context == panel));
	}

	[Fact]
	public void RectExtensions_CopyMoveAndSplitWithSpacing()
	{
		var rect = new Rect(10, 20, 100, 50);
		Assert.Equal(new Rect(10, 20, 30, 50), rect.CopyWithWidth(30));
		Assert.Equal(new Rect(10, 20, 100, 5), rect.CopyWithHeight(5));
		Assert.Equal(new Rect(10, 20, 1, 2), rect.CopyWithSize(new Vector2(1, 2)));
		// MoveRightOf sets x to the other rect's right edge plus the spacing, 10 + 50 + 5 = 65,
		// and keeps its own y and size.
		Assert.Equal(new Rect(65, 0, 20, 20), new Rect(0, 0, 20, 20).MoveRightOf(new Rect(10, 0, 50, 5), 5));

		// The 10 of spacing is taken from the width first: (100 - 10) * 0.5 = 45 per part, and the
		// second part starts at 10 + 45 + 10 = 65.
		Assert.Equal(new[] { new Rect(10, 20, 45, 50), new Rect(65, 20, 45, 50) }, rect.SplitHorizontal(10, 0.5f, 0.5f));
		// With no spacing, heights of 0.2 and 0.8 of 50 give 10 and 40, and the second part starts
		// at y 30.
		Assert.Equal(new[] { new Rect(10, 20, 100, 10), new Rect(10, 30, 100, 40) }, rect.SplitVertical(0.2f, 0.8f));
		// Horizontal spacing 10 and vertical spacing 0 combine the two splits above, so cell [1,
		// 1] is the second column with the second row.
		Rect[,] grid = rect.SplitIntoGrid(10, 0, new[] { 0.5f, 0.5f }, new[] { 0.2f, 0.8f });
		Assert.Equal(new Rect(65, 30, 45, 40), grid[1, 1]);

		// With no fractions, the rect comes back whole. An empty column list gives null.
		Assert.Equal(new[] { rect }, rect.SplitHorizontal());
		Assert.Equal(new[] { rect }, rect.SplitVertical(null));
		Assert.Null(rect.SplitIntoGrid(new float[0], new[] { 1f }));
	}

	[Fact]
	public void ArrayExtensions_InsertMoveAndJoin()
	{
		string[] letters = { "a", "b", "c" };
		// Insert clamps the index: -5 inserts at the front and 9 at the end.
		Assert.Equal(new[] { "a", "x", "y", "b", "c" }, letters.Insert(1, "x", "y"));
		Assert.Equal(new[] { "x", "a", "b", "c" }, letters.Insert(-5, "x"));
		Assert.Equal(new[] { "a", "b", "c", "x" }, letters.Insert(9, "x"));

		var list = new List<string> { "a", "b", "c", "d" };
		// Move takes an item or an index, and the target is the item's final index. Moving a to 3
		// sends it to the end, and moving index 0 to 99 clamps to the last place.
		list.Move("a", 3);
		Assert.Equal(new[] { "b", "c", "d", "a" }, list);
		list.Move(3, 0);
		Assert.Equal(new[] { "a", "b", "c", "d" }, list);
		list.Move(0, 99);
		Assert.Equal(new[] { "b", "c", "d", "a" }, list);
		list.Move("b", 1);
		Assert.Equal(new[] { "c", "b", "d", "a" }, list);
		list.Move(1, 2);
		Assert.Equal(new[] { "c", "d", "b", "a" }, list);

		// The default separator is a comma followed by a space. With '|' and false, the space is
		// left out. One item gives the item alone, and none gives an empty string.
		Assert.Equal("a, b, c", letters.ToConcattedString());
		Assert.Equal("a|b|c", letters.ToConcattedString('|', false));
		Assert.Equal("a", new[] { "a" }.ToConcattedString());
		Assert.Equal("", new string[0].ToConcattedString());

		// A null item, an item not in the list, and index 4 of a four-item list are each logged,
		// and the list stays as it was.
		list.Move(null, 0);
		list.Move("z", 0);
		list.Move(4, 0);
		Assert.Equal(new[] { "c", "d", "b", "a" }, list);
		Assert.True(Logged("Unable to move item NULL."));
		Assert.True(Logged("Unable to move item, not found in the list."));
		Assert.True(Logged("Can't move item from index 4. Array size is 4."));
	}

	[Fact]
	public void LayoutExtensions_CountColumnsAndRowsOfAGrid()
	{
		var go = new GameObject("Grid", typeof(RectTransform), typeof(GridLayoutGroup));
		((RectTransform)go.transform).sizeDelta = new Vector2(100, 100);
		// A GridLayoutGroup counts its child objects as cells, here five.
		for (int i = 0; i < 5; i++)
			new GameObject("Cell" + i).transform.SetParent(go.transform);
		var grid = go.GetComponent<GridLayoutGroup>();
		grid.cellSize = new Vector2(30, 30);
		grid.spacing = new Vector2(10, 10);

		// In 100 units with cells of 30 and spacing of 10, two columns fit (2 * 30 + 10 = 70),
		// while three would need 110. Five cells then take three rows.
		Assert.Equal(2, grid.GetColumnAmount());
		Assert.Equal(3, grid.GetRowAmount());
		// A fixed count of two rows spreads the five cells over three columns. A fixed count of
		// two columns gives two columns.
		grid.constraint = GridLayoutGroup.Constraint.FixedRowCount;
		grid.constraintCount = 2;
		Assert.Equal(3, grid.GetColumnAmount());
		Assert.Equal(2, grid.GetRowAmount());
		grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
		Assert.Equal(2, grid.GetColumnAmount());

		grid.constraint = GridLayoutGroup.Constraint.Flexible;
		// With spacing 5, three columns fit exactly (3 * 30 + 2 * 5 = 100), so the five cells take
		// two rows. A zero cell size gives -1.
		grid.spacing = new Vector2(5, 5);
		Assert.Equal(3, grid.GetColumnAmount());
		Assert.Equal(2, grid.GetRowAmount());
		grid.cellSize = Vector2.zero;
		Assert.Equal(-1, grid.GetColumnAmount());
	}

	[Fact]
	public void OtherExtensionsAndHelpers_DoTheirWork()
	{
		var bounds = new Bounds(Vector3.zero, new Vector3(2, 4, 6));
		// Corners use x and y only. A size of (2, 4, 6) gives extents of 1 and 2 around the
		// origin.
		Assert.Equal(new Vector2(-1, 2), bounds.GetCorner(Corners.TopLeft));
		Assert.Equal(new Vector2(1, 2), bounds.GetCorner(Corners.TopRight));
		Assert.Equal(new Vector2(1, -2), bounds.GetCorner(Corners.BottomRight));
		Assert.Equal(new Vector2(-1, -2), bounds.GetCorner(Corners.BottomLeft));
		Assert.Equal(new Color(1, 0, 0, 0.5f), new Color(1, 0, 0).GetCopyWithAlpha(0.5f));

		// The integer RandomXY includes both ends, so 2, 3 and 4 all show up in 200 draws. The
		// float version stays within [2, 4].
		var ints = Enumerable.Range(0, 200).Select(_ => new Vector2Int(2, 4).RandomXY()).ToList();
		Assert.Equal(new[] { 2, 3, 4 }, ints.Distinct().OrderBy(i => i));
		Assert.All(Enumerable.Range(0, 50), _ => Assert.InRange(new Vector2(2, 4).RandomXY(), 2f, 4f));

		// The GridLayoutGroup stands in for any MonoBehaviour to run DoAfter. The action runs
		// once, after a frame, and a null action is accepted.
		var mono = new GameObject("Mono").AddComponent<Canvas>().gameObject.AddComponent<GridLayoutGroup>();
		int calls = 0;
		mono.DoAfter(new WaitForEndOfFrame(), () => calls++);
		mono.DoAfter(new WaitForEndOfFrame(), null);
		Assert.Equal(0, calls);
		Host.Frame();
		Assert.Equal(1, calls);

		var panel = new GameObject("Panel", typeof(CanvasGroup));
		var button = new GameObject("Button", typeof(Button));
		button.transform.SetParent(panel.transform);
		// IsCanvasGroupInteractable follows the CanvasGroup on the button's parent.
		Assert.True(button.GetComponent<Button>().IsCanvasGroupInteractable());
		panel.GetComponent<CanvasGroup>().interactable = false;
		Assert.False(button.GetComponent<Button>().IsCanvasGroupInteractable());

		Assert.Equal(new Rect(0, 0, 64, 32), new Texture2D(64, 32).GetTextureRect());

		// The main camera stands 10 units back at (3, 4). A mouse at the right edge, at mid height
		// and at depth 10, gives x = 3 + tan(30 degrees) * 10 * aspect, where 30 degrees is half
		// of Unity's default 60-degree vertical field of view, and gives y 4.
		new GameObject("Main Camera", typeof(Camera)).transform.position = new Vector3(3, 4, -10);
		Host.MousePosition = new Vector3(Screen.width, Screen.height / 2f, 10);
		float halfWidth = MathF.Tan(30 * MathF.PI / 180) * 10 * Screen.width / Screen.height;
		Assert.Equal(3 + halfWidth, UI_Extensions.WorldMousePosition.x, 3);
		Assert.Equal(4, UI_Helper.WorldMousePosition.y, 3);
	}

	[Fact]
	public void PathHelper_CreatesApplicationFoldersAndBuildsResourcePaths()
	{
		char sep = Path.DirectorySeparatorChar;
		string root = Path.Combine(Application.dataPath, "PathHelperTest");
		try
		{
			// The empty folder name is skipped with a log, so the result is
			// dataPath/PathHelperTest/Inner/ with a trailing separator, and the folder is created.
			string folder = PathHelper.GetApplicationFolder("PathHelperTest", "", "Inner");
			Assert.Equal(root + sep + "Inner" + sep, folder);
			Assert.True(Directory.Exists(folder));
			Assert.True(Logged("Skipping empty folder string"));

			Assert.Equal("A" + sep + "B", PathHelper.ConcatPath("A", "B"));
			// ToResourcePath keeps the part after Resources, drops the extension, and joins with
			// the platform separator whichever slashes came in.
			Assert.Equal("Sprites" + sep + "Hero", PathHelper.ToResourcePath("C:\\Game/Assets/Resources/Sprites/Hero.png"));
			Assert.Equal("PathHelperTest" + sep, PathHelper.GetResourcesFolder("PathHelperTest"));
			Assert.True(Directory.Exists(Path.Combine(Application.dataPath, "Resources", "PathHelperTest")));

			Assert.Null(PathHelper.ToResourcePath(null));
			Assert.True(Logged("Can't get Resource Path from NULL!"));
		}
		finally
		{
			// Both folders are deleted recursively, even when an assertion above fails.
			Directory.Delete(root, true);
			Directory.Delete(Path.Combine(Application.dataPath, "Resources", "PathHelperTest"), true);
		}
	}

	[Fact]
	public void EnumHelper_GivesValuesIntValuesAndNames()
	{
		Assert.Equal(Enum.GetValues<PanningModes>(), EnumHelper.GetEnumValues<PanningModes>());
		// GetEnumNames maps the given integers to names in order, 20 before 1, and skips 99
		// because it is not defined.
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 10, 11, 12, 13, 20, 21 }, EnumHelper.GetEnumIntValues<Sounds>());
		Assert.Equal(new[] { "Fixed", "Stereo", "Spatial" }, EnumHelper.GetEnumNames<PanningModes>());
		Assert.Equal(new[] { "PointsScore", "Menu_Move_01" }, EnumHelper.GetEnumNames<Sounds>(new[] { 20, 99, 1 }));

		// A type that is not an enum throws ArgumentException.
		Assert.Throws<ArgumentException>(() => EnumHelper.GetEnumValues<int>());
		Assert.Throws<ArgumentException>(() => EnumHelper.GetEnumNames<int>());
	}

	[Fact]
	public void BriletiaLogger_TagsMessagesAtThreeLevelsWithTheObjectAsContext()
	{
		var go = new GameObject("Speaker");
		// Each message is prefixed with a bold coloured type name. A Type gives its own name and
		// null context, an object gives its type's name and becomes the context, and a string
		// first argument gives String.
		BriletiaLogger.Regular(typeof(Player), "hello");
		BriletiaLogger.WarningFormat(typeof(Player), "{0} left", 3);
		BriletiaLogger.LogError(go, "broken");
		BriletiaLogger.LogFormat("text", "{0}", 1);

		Assert.Equal(("Log", "<b><color=#c843b0ff>Player:</color></b> hello", (UnityEngine.Object)null), Logs[0]);
		Assert.Equal(("Warning", "<b><color=#c843b0ff>Player:</color></b> 3 left", (UnityEngine.Object)null), Logs[1]);
		Assert.Equal(("Error", "<b><color=#c843b0ff>GameObject:</color></b> broken", (UnityEngine.Object)go), Logs[2]);
		Assert.Equal(("Log", "<b><color=#c843b0ff>String:</color></b> 1", (UnityEngine.Object)null), Logs[3]);
	}

	[Fact]
	public void Interpolation_EasesEveryTypeAndRoundsEveryWay()
	{
		// The values at t = 0.25 follow the standard curves: Smooth 3t^2 - 2t^3, Smoother 6t^5 -
		// 15t^4 + 10t^3, Squared t^2, InverseSquared 1 - (1 - t)^2, Cubic and InverseCubic
		// likewise with cubes, Sin sin(t * pi / 2), and InverseSin 1 - sin((1 - t) * pi / 2).
		var expected = new Dictionary<InterpolationTypes, float>
		{
			[InterpolationTypes.Linear] = 0.25f,
			[InterpolationTypes.Smooth] = 0.15625f,
			[InterpolationTypes.Smoother] = 0.103515625f,
			[InterpolationTypes.Squared] = 0.0625f,
			[InterpolationTypes.InverseSquared] = 0.4375f,
			[InterpolationTypes.Cubic] = 0.015625f,
			[InterpolationTypes.InverseCubic] = 0.578125f,
			[InterpolationTypes.Sin] = MathF.Sin(MathF.PI / 8),
			[InterpolationTypes.InverseSin] = 1 - MathF.Sin(3 * MathF.PI / 8),
		};
		// Every InterpolationTypes value must have an expected entry.
		Assert.Equal(EnumHelper.GetEnumValues<InterpolationTypes>().Length, expected.Count);
		foreach (var pair in expected)
		{
			Assert.Equal(pair.Value, BriletiaMath.ApplyLerp(0.25f, pair.Key), 5);
			// A t outside 0 to 1 is clamped, so 2 gives 1 and -1 gives 0.
			Assert.Equal(1f, BriletiaMath.ApplyLerp(2f, pair.Key), 5);
			Assert.Equal(0f, BriletiaMath.ApplyLerp(-1f, pair.Key), 5);
		}
		// 10 + 10 * 0.25 = 12.5, and with Smooth, 10 + 10 * 0.15625 = 11.5625.
		Assert.Equal(12.5f, BriletiaMath.Lerp(10, 20, 0.25f));
		Assert.Equal(11.5625f, BriletiaMath.Lerp(10, 20, 0.25f, InterpolationTypes.Smooth));
		// 2.6 rounds to 3 and floors to 2, and 2.1 ceils to 3.
		Assert.Equal(3, BriletiaMath.Lerp(0, 10, 0.26f, InterpolationTypes.Linear, IntRounding.Regular));
		Assert.Equal(2, BriletiaMath.Lerp(0, 10, 0.26f, InterpolationTypes.Linear, IntRounding.Floor));
		Assert.Equal(3, BriletiaMath.Lerp(0, 10, 0.21f, InterpolationTypes.Linear, IntRounding.Ceiling));
	}

	[Fact]
	public void Ranges_OrderTheirBoundsClampLerpAndPickAtRandom()
	{
		// Bounds given in the wrong order are swapped. Clamp and Lerp work on 2 to 5, so Lerp(0.5)
		// is 3.5.
		var floats = new FloatRange(5, 2);
		Assert.Equal((2f, 5f), (floats.Min, floats.Max));
		Assert.Equal(5f, floats.Clamp(7));
		Assert.Equal(3.5f, floats.Lerp(0.5f));
		Assert.Equal(2f + 3f * 0.15625f, floats.Lerp(0.25f, InterpolationTypes.Smooth));
		Assert.All(Enumerable.Range(0, 50), _ => Assert.InRange(floats.GetRandom(), 2f, 5f));
		// A Min set above Max is held at Max, so 9 becomes 5.
		floats.Min = 9;
		Assert.Equal(5f, floats.Min);

		var ints = new IntRange(3, 0);
		Assert.Equal((0, 3), (ints.Min, ints.Max));
		Assert.Equal(0, ints.Clamp(-4));
		// 0.4 of 0 to 3 is 1.2, which gives 1.
		Assert.Equal(1, ints.Lerp(0.4f));
		Assert.Equal(new[] { 0, 1, 2, 3 }, Enumerable.Range(0, 200).Select(_ => ints.GetRandom()).Distinct().OrderBy(i => i));
		// GetRandom includes Max by default, and false excludes it.
		Assert.DoesNotContain(3, Enumerable.Range(0, 200).Select(_ => ints.GetRandom(false)));
		// A Max set below Min is held at Min, so -2 becomes 0.
		ints.Max = -2;
		Assert.Equal(0, ints.Max);
	}

	[Fact]
	public void SoundSetting_DescribesItsPanningAndPitch()
	{
		// The invariant culture makes decimals print with a point, as in -0.5.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		var setting = ScriptableObject.CreateInstance<SoundSetting>();
		Assert.Equal("Stereo (Spread: 1)", setting.GetCurrentPanString());
		Assert.Equal("None", setting.GetCurrentPitchString());

		// FromJsonOverwrite sets the private serialized fields by name and leaves the rest as they
		// were. Panning modes 0 and 2 are Fixed and Spatial, and pitch modes 1 to 3 are Static,
		// Continuous and Random.
		JsonUtility.FromJsonOverwrite("{\"_panningMode\": 0, \"_staticPan\": -0.5, \"_pitchModulation\": 1}", setting);
		Assert.Equal("Fixed (-0.5)", setting.GetCurrentPanString());
		Assert.Equal("Static (1)", setting.GetCurrentPitchString());
		JsonUtility.FromJsonOverwrite("{\"_panningMode\": 2, \"_pitchModulation\": 2}", setting);
		Assert.Equal("Spatial (Blend: 1, Rolloff: Logarithmic)", setting.GetCurrentPanString());
		Assert.Equal("Continuous (1 -> 1.5)", setting.GetCurrentPitchString());
		JsonUtility.FromJsonOverwrite("{\"_pitchModulation\": 3}", setting);
		Assert.Equal("Random (0.8 - 1.2)", setting.GetCurrentPitchString());
	}
}
