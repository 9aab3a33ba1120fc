/*
 * Drives the whole example game through host frames and simulated key presses, checking menus, the
 * start and end of a round, the three puzzle kinds, scoring, the HUD and the save file. xUnit
 * builds a new instance for each test, so the constructor runs every time: it removes the save
 * file, seeds Random with 7 and builds the scene. StartRound takes the game from the main menu
 * into a running round, and Open brings a puzzle into play and opens it. Most tests chain these
 * two, then press puzzle keys and check Stats, the logs and the objects found in the scene.
 */
using System.IO;
using System.Linq;
using Briletia.Extensions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays the example's scene with keys, as a player would.
/// </summary>
public class GameTests : TestHost
{
	/// <summary>
	/// The save file sits under Application.dataPath, and tests write, read or delete it directly
	/// to set what the game loads.
	/// </summary>
	static readonly string SavePath = Application.dataPath + "/Save/Highscore.sav";
	readonly Game Game;

	public GameTests()
	{
		// The Save folder must exist, because File.Delete throws on a missing folder; on a missing
		// file it does nothing.
		Directory.CreateDirectory(Path.GetDirectoryName(SavePath));
		File.Delete(SavePath);
		// A fixed seed makes puzzle rolls and other random picks repeat from run to run, so the
		// exact frame counts used below land on the same states each time.
		Random.InitState(7);
		Game = SceneBuilder.Build();
	}

	/// <summary>
	/// These are looked up again on each access, so they follow a newly spawned player after a
	/// restart and give null before a round has spawned one.
	/// </summary>
	static Player Player => Object.FindObjectOfType<Player>();
	static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
	/// <summary>
	/// Tests set Score and ComboLevel through this directly, to set up cases such as a combo at the
	/// cap.
	/// </summary>
	static PlayerStats Stats => Game.StatsRuntime;

	/// <summary>
	/// One frame brings up the main menu with Play selected, and Return presses it. The 30 frames
	/// that follow cover the fade to black, the spawn and the fade back, which leaves the player
	/// free to walk.
	/// </summary>
	void StartRound()
	{
		Host.Frame();
		Press(KeyCode.Return);
		Frames(30);
	}

	/// <summary>
	/// Rolls the puzzle in as the game does, walks there from the spawn point, if asked, and opens
	/// it with Space.
	/// </summary>
	static T Open<T>(params KeyCode[] diagonal) where T : Puzzle
	{
		// A puzzle that is not interactable yet is added through Game.AddPuzzle, as a roll would
		// add it; one that already is interactable is used as it stands.
		T puzzle = Find<T>();
		if (!puzzle.IsInteractable)
			Game.AddPuzzle(puzzle);
		// With direction keys, 50 frames of walking bring the player into reach. With no keys the
		// player must already stand in reach, which is how the tests reopen the same puzzle after
		// it closes.
		Frames(diagonal.Length > 0 ? 50 : 0, diagonal);
		Press(KeyCode.Space);
		Assert.True(puzzle.IsOpen);
		return puzzle;
	}

	/// <summary>
	/// Reads the SpriteRenderer on a named child of the puzzle, such as Marker, Item or one of the
	/// boxes.
	/// </summary>
	static SpriteRenderer Sprite(Puzzle puzzle, string name) => Child(puzzle.transform, name).GetComponent<SpriteRenderer>();

	/// <summary>
	/// Presses A on even counts and D on odd counts, starting from first. Alternate(10) gives A, D,
	/// A and so on, ending on D, while Alternate(9, 1) starts on D and ends on D.
	/// </summary>
	static void Alternate(int presses, int first = 0)
	{
		for (int i = first; i < first + presses; i++)
			Press(i % 2 == 0 ? KeyCode.A : KeyCode.D);
	}

	[Fact]
	public void Launch_ShowsTheMainMenuWithPlaySelectedAndLoadsTheHighScore()
	{
		// The JSON field names are the ones the game reads back into Highscore and MaxComboLevel.
		File.WriteAllText(SavePath, "{\"Highscore\":500,\"MaxComboLevel\":4}");
		Host.Frame();

		Assert.True(Game.MainMenu.gameObject.activeSelf);
		Assert.False(Game.HUD.gameObject.activeSelf);
		Assert.False(Game.EndMenu.gameObject.activeSelf);
		// Play is the selected button when the menu opens, so Return alone starts a round.
		Assert.Same(Game.PlayButton.gameObject, EventSystem.current.currentSelectedGameObject);
		Assert.Equal((500, 4), (Game.SaveFile.Highscore, Game.SaveFile.MaxComboLevel));
	}

	[Fact]
	public void Launch_WithAnUnreadableOrMissingSaveFileLoadsZeroes()
	{
		// Malformed JSON loads zeroes. A missing file also gives zero but logs that no score was
		// found.
		File.WriteAllText(SavePath, "{ not json");
		Host.Frame();
		Assert.Equal((0, 0), (Game.SaveFile.Highscore, Game.SaveFile.MaxComboLevel));

		File.Delete(SavePath);
		Assert.Equal(0, Game.LoadHighscore().Highscore);
		Assert.True(Logged("No Saved Score found"));
	}

	[Fact]
	public void StartGame_FadesToBlackSpawnsTheRoundResetsTheStatsAndFadesBack()
	{
		Host.Frame();
		// Stats are set to nonzero values before Play, so the later check shows that starting a
		// round resets them to score 0 and combo 1.
		Stats.Score = 900;
		Stats.ComboLevel = 5;
		Press(KeyCode.Return);
		Frames(4);
		// Four frames into the fade, alpha is partway, strictly between 0 and 1.
		Assert.InRange(Game.FullscreenFade.color.a, 0.01f, 0.99f);
		// The loop waits for the spawn; by then the screen must already be fully black.
		while (Player == null)
			Host.Frame();

		Assert.Equal(Color.black, Game.FullscreenFade.color);
		Assert.Equal(3, Object.FindObjectsOfType<Puzzle>().Length);
		Assert.Equal((0, 1), (Stats.Score, Stats.ComboLevel));
		Assert.True(Game.HUD.gameObject.activeSelf);
		Assert.False(Game.MainMenu.gameObject.activeSelf);
		Frames(15);
		Assert.Equal(Color.clear, Game.FullscreenFade.color);
		Assert.InRange(Game.GameTimer.Elapsed, 0.01f, 0.5f);
		Frames(10, KeyCode.W);
		Assert.NotEqual(Vector3.zero, Player.transform.position);
	}

	[Fact]
	public void StartGame_TwiceDuringTheFadeOrWithNoMarkerParentPlaysOneRound()
	{
		// With no marker parent, the round must still play, only without marker sprites. A second
		// StartGame one frame into the fade must not start a second round.
		Game.PuzzleMarkerParent = null;
		Host.Frame();
		Game.StartGame();
		Host.Frame();
		Game.StartGame();
		// The round is then ended and Return restarts it, so the two Init logs come from the first
		// start and the restart, not from the extra call.
		Frames(400);
		Game.GameTimer.Elapsed = Game.GameTimer.Duration;
		Host.Frame();
		Press(KeyCode.Return);
		Frames(30);

		Assert.Single(Object.FindObjectsOfType<Player>());
		Assert.Equal(3, Object.FindObjectsOfType<Puzzle>().Length);
		Assert.Equal(2, Logs.Count(l => l.Text.EndsWith("Init")));
		Assert.DoesNotContain(Object.FindObjectsOfType<SpriteRenderer>(), r => r.name.StartsWith("PuzzleMarker"));
		Assert.Equal(Player.States.Walking, Player.State);
	}

	[Fact]
	public void PuzzleRoll_ActivatesInactivePuzzlesUpToTheCapWithBlinkAndPulsingMarkers()
	{
		// With the cap at two, a long run of frames must end with exactly two interactable puzzles
		// and two markers.
		Game.MaxConcurrentPuzzles = 2;
		StartRound();
		Frames(100);
		// By frame 100, one puzzle has been rolled in, and its marker is the first child of the
		// marker parent and shows the puzzle's icon.
		Puzzle puzzle = Assert.Single(Object.FindObjectsOfType<Puzzle>(), p => p.IsInteractable);
		SpriteRenderer marker = Game.PuzzleMarkerParent.GetChild(0).GetComponent<SpriteRenderer>();
		Assert.Same(puzzle.Icon, marker.sprite);

		Vector3 toPuzzle = puzzle.transform.position.normalized;
		// The marker stands 3 units from the world origin in the puzzle's direction and 3 units
		// up. For example, a puzzle at (4, 0, 0) puts it at (3, 3, 0).
		Assert.True((marker.transform.position - (toPuzzle * 3 + new Vector3(0, 3, 0))).magnitude < 0.001f);
		float scale = marker.transform.localScale.x;
		Frames(50);
		Assert.NotEqual(scale, marker.transform.localScale.x);
		// The marker's scale pulses, so it changes over 50 frames while staying between 0.5 and 1.
		Assert.InRange(marker.transform.localScale.x, 0.5f, 1f);

		var renderer = puzzle.GetComponent<MeshRenderer>();
		// materials[0] is the renderer's own material instance, and its _TintEffect blinks. The
		// shared material stays at 0.
		Assert.InRange(renderer.materials[0].GetFloat("_TintEffect"), 0.001f, 0.5f);
		Assert.Equal(0, renderer.sharedMaterial.GetFloat("_TintEffect"));

		Frames(500);
		Assert.Equal(2, Object.FindObjectsOfType<Puzzle>().Count(p => p.IsInteractable));
		Assert.Equal(2, Game.PuzzleMarkerParent.childCount);
	}

	[Fact]
	public void Move_WalksIsometricallyTurnsHopsLeansAndPlaysFootsteps()
	{
		StartRound();
		float highest = 0;
		bool leftLean = false, rightLean = false;
		for (int i = 0; i < 50; i++)
		{
			// W with D, and then UpArrow with RightArrow, move the player the same way. Ending at
			// x 5 and z 0 and facing 90 degrees in y shows that this diagonal maps onto plain +x
			// in the world.
			Host.Frame(i < 25 ? new[] { KeyCode.W, KeyCode.D } : new[] { KeyCode.UpArrow, KeyCode.RightArrow });
			highest = Mathf.Max(highest, Player.transform.position.y);
			float lean = Player.transform.rotation.eulerAngles.z;
			// A z angle between 1 and 180 counts as a lean to one side, and one between 180 and
			// 359 as a lean to the other; both must occur during the walk.
			leftLean |= lean > 1 && lean < 180;
			rightLean |= lean > 180 && lean < 359;
		}

		Assert.Equal(5, Player.transform.position.x, 2);
		Assert.Equal(0, Player.transform.position.z, 2);
		Assert.Equal(90, Player.transform.rotation.eulerAngles.y, 1);
		// The highest y reached during the hops must be between 0.5 and 1.
		Assert.InRange(highest, 0.5f, 1f);
		Assert.True(leftLean && rightLean);
		Assert.True(Logs.Count(l => l.Text.Contains("plays Step_0")) >= 2);
	}

	[Fact]
	public void Interact_OpensTheNearestInteractablePuzzleInReachOrLogsThatThereIsNone()
	{
		StartRound();
		var fastClick = Find<Puzzle_FastClick>();
		Game.AddPuzzle(fastClick);
		// Right after the spawn the player is too far from the puzzle, so Space finds nothing
		// within the 1.5-unit radius.
		Press(KeyCode.Space);
		Assert.True(Logged("No active interactable found in 1.5 unit radius."));

		Frames(50, KeyCode.W, KeyCode.D);
		// Layer 0 hides the puzzle from the interaction search. After the layer is restored,
		// IsInteractable set to false hides it as well, and Return is a second key for
		// interacting. These two misses and the first one make three logs.
		fastClick.gameObject.layer = 0;
		Press(KeyCode.Space);
		Assert.False(fastClick.IsOpen);
		fastClick.gameObject.layer = SceneBuilder.InteractionLayer;
		fastClick.IsInteractable = false;
		Press(KeyCode.Return);
		Assert.False(fastClick.IsOpen);
		Assert.Equal(3, Logs.Count(l => l.Text.Contains("No active interactable")));

		fastClick.IsInteractable = true;
		Press(KeyCode.Return);
		Assert.True(fastClick.IsOpen);
		Assert.Equal(Player.States.PuzzleSolving, Player.State);
	}

	[Fact]
	public void FastClick_AlternatingPressesSolveAndAFullBarFailsOnce()
	{
		StartRound();
		var puzzle = Open<Puzzle_FastClick>(KeyCode.W, KeyCode.D);
		Press(KeyCode.D);
		// After a first D the marker is at -1.96. The A and the nine alternating presses after it,
		// ten in all, carry the marker to 1.96, and that solves the puzzle for 100 points at combo
		// 1.
		Assert.Equal(-1.96f, Sprite(puzzle, "Marker").transform.localPosition.x, 3);
		Press(KeyCode.A);
		// After A, the left prompt is disabled and the right one is enabled, so D is the press
		// expected next.
		Assert.True(Child(puzzle.transform, "LeftPrompt").GetComponent<ButtonPrompt>().Disabled);
		Assert.False(Child(puzzle.transform, "RightPrompt").GetComponent<ButtonPrompt>().Disabled);
		Alternate(9, 1);
		Assert.Equal(1.96f, Sprite(puzzle, "Marker").transform.localPosition.x, 3);
		Assert.Equal(100, Stats.Score);
		Assert.True(Logged("plays PointsScore"));

		// Two frames pass before reopening. The player hasn't moved, so Open needs no walk.
		Frames(2);
		puzzle = Open<Puzzle_FastClick>();
		Stats.ComboLevel = 4;
		// Left alone for 510 frames, the puzzle fails a single time: combo 4 is halved to 2 and
		// PointsLost plays once.
		Frames(510);
		Assert.Equal(2, Stats.ComboLevel);
		Assert.Single(Logs, l => l.Text.Contains("plays PointsLost"));
		Assert.False(puzzle.IsOpen);
		Assert.Equal(Player.States.Walking, Player.State);
	}

	[Fact]
	public void Sort_EachItemToTheBoxOfItsColourCountsDownAndSolvesAWrongBoxFails()
	{
		StartRound();
		var puzzle = Open<Puzzle_Sort>(KeyCode.W, KeyCode.A);
		var boxes = new[] { ("LeftBox", KeyCode.A), ("UpBox", KeyCode.W), ("RightBox", KeyCode.D), ("DownBox", KeyCode.S) };
		Assert.Equal(4, boxes.Select(b => Sprite(puzzle, b.Item1).color).Distinct().Count());
		// Right and Wrong return the key of a box whose colour matches the current item, or of one
		// whose colour doesn't.
		KeyCode Right() => boxes.First(b => Sprite(puzzle, b.Item1).color == Sprite(puzzle, "Item").color).Item2;
		KeyCode Wrong() => boxes.First(b => Sprite(puzzle, b.Item1).color != Sprite(puzzle, "Item").color).Item2;

		// Amount shows how many items are left, starting at three; each right sort counts it down.
		Assert.Equal("3", Child(puzzle.transform, "Amount").GetComponent<TextMesh>().text);
		Assert.NotNull(Sprite(puzzle, "Item").sprite);
		Press(Right());
		Assert.Equal("2", Child(puzzle.transform, "Amount").GetComponent<TextMesh>().text);
		Press(Right());
		Press(Right());
		Assert.Equal(100, Stats.Score);

		Frames(2);
		Open<Puzzle_Sort>();
		Stats.ComboLevel = 4;
		// A wrong box fails the puzzle, so combo 4 is halved to 2 and the score stays at 100.
		Press(Wrong());
		Assert.Equal(2, Stats.ComboLevel);
		Assert.Equal(100, Stats.Score);
	}

	[Fact]
	public void Swipe_TurnsInTheSweetSpotFasterAtTheEndSlowerAndSolvesWhenNoPointsAreLeft()
	{
		StartRound();
		var puzzle = Open<Puzzle_Swipe>(KeyCode.S, KeyCode.A);
		TextMesh points = Child(puzzle.transform, "Points").GetComponent<TextMesh>();
		Transform marker = Child(puzzle.transform, "Marker");
		// With the seed above, Space after 85 frames lands in the left sweet spot, so the Points
		// counter drops from 3 to 2.
		Frames(85);
		Press(KeyCode.Space);
		Assert.Equal("2", points.text);
		Assert.True(Child(puzzle.transform, "SweetSpotLeft").gameObject.activeSelf);
		float x = marker.localPosition.x;
		Host.Frame();
		// The first frame after the hit moves the marker -0.08 in x.
		Assert.Equal(-0.08f, marker.localPosition.x - x, 3);

		// 45 frames later the counter reads 1 and the marker steps +0.04 a frame, half the earlier
		// speed and the other way. A Space at that point leaves the counter at 1.
		Frames(45);
		Assert.Equal("1", points.text);
		x = marker.localPosition.x;
		Host.Frame();
		Assert.Equal(0.04f, marker.localPosition.x - x, 3);
		Press(KeyCode.Space);
		Assert.Equal("1", points.text);
		Frames(100);
		Assert.False(puzzle.IsOpen);
		Assert.Equal(100, Stats.Score);

		Frames(2);
		Open<Puzzle_Swipe>();
		Frames(40);
		// A Space after only 40 frames misses, so PointsLost plays and the counter of the reopened
		// puzzle reads 3 again.
		Press(KeyCode.Space);
		Assert.True(Logged("plays PointsLost"));
		Assert.Equal("3", points.text);
	}

	[Fact]
	public void Back_FailsTheOpenPuzzleAndHalvesTheComboDownToTheMinimum()
	{
		StartRound();
		var puzzle = Open<Puzzle_FastClick>(KeyCode.W, KeyCode.D);
		Stats.ComboLevel = 5;
		// Escape fails the open puzzle, and combo 5 is halved with integer division to 2.
		Press(KeyCode.Escape);
		Assert.Equal(2, Stats.ComboLevel);
		Assert.True(Logged("plays PointsLost"));
		Assert.False(puzzle.IsOpen);
		Assert.Equal(Player.States.Walking, Player.State);

		// Space reopens the puzzle where the player stands. Backspace fails it too, and from combo
		// 1 the halving stops at Game.MinComboLevel.
		Press(KeyCode.Space);
		Stats.ComboLevel = 1;
		Press(KeyCode.Backspace);
		Assert.Equal(Game.MinComboLevel, Stats.ComboLevel);
	}

	[Fact]
	public void Solve_ScoresTimesTheComboRaisesItUpToTheCapShowsTheEarningsAndRemovesTheMarker()
	{
		StartRound();
		// At combo 3 the solve is worth 100 times the combo, which is 300, and the combo then
		// rises to 4.
		Stats.ComboLevel = 3;
		var puzzle = Open<Puzzle_FastClick>(KeyCode.W, KeyCode.D);
		Transform marker = Game.PuzzleMarkerParent.GetChildren().First(m => m.GetComponent<SpriteRenderer>().sprite == puzzle.Icon);
		Alternate(10);

		Assert.Equal((300, 4), (Stats.Score, Stats.ComboLevel));
		Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.text == "+300");
		// Assert.False on a Unity object passes once the object is destroyed, through Unity's bool
		// conversion.
		Assert.False(marker);
		Assert.False(puzzle.IsInteractable);
		Assert.Equal(Player.States.Walking, Player.State);
		Frames(60);
		Assert.DoesNotContain(Object.FindObjectsOfType<Text>(), t => t.text == "+300");

		// At the cap a solve still scores 100 times the combo, but the combo stays at
		// MaxComboLevel.
		Stats.ComboLevel = Game.MaxComboLevel;
		Open<Puzzle_FastClick>();
		Alternate(10);
		Assert.Equal(Game.MaxComboLevel, Stats.ComboLevel);
		Assert.Equal(300 + 100 * Game.MaxComboLevel, Stats.Score);
	}

	[Fact]
	public void HUD_ShowsScoreHomeOMeterByComboAndTheClock()
	{
		StartRound();
		Stats.Score = 1234;
		Stats.ComboLevel = 3;
		Game.GameTimer.Elapsed = 33.75f;
		Host.Frame();

		Assert.Equal("1234", Object.FindObjectsOfType<Text>().Single(t => t.name == "ScoreText").text);
		Image[] images = Object.FindObjectsOfType<Image>();
		Assert.Equal("Home-o-meter_03", images.Single(i => i.name == "HomeOMeter").sprite.name);
		Assert.Equal(315, images.Single(i => i.name == "HourHand").transform.localRotation.eulerAngles.z, 2);
		Assert.Equal(180, images.Single(i => i.name == "MinuteHand").transform.localRotation.eulerAngles.z, 2);

		// Combo 3 shows sprite Home-o-meter_03. A combo of 40 shows _05, so the sprite stops at
		// _05 however high the combo goes.
		Stats.ComboLevel = 40;
		Host.Frame();
		Assert.Equal("Home-o-meter_05", images.Single(i => i.name == "HomeOMeter").sprite.name);
	}

	[Fact]
	public void RoundEnd_WithAPuzzleOpenBlocksThePlayerExitsThePuzzleShowsTheResultsAndSaves()
	{
		StartRound();
		Open<Puzzle_FastClick>(KeyCode.W, KeyCode.D);
		Alternate(10);
		Frames(2);
		var puzzle = Open<Puzzle_FastClick>();
		// Just under the duration, one more frame ends the round while a puzzle is open.
		Game.GameTimer.Elapsed = Game.GameTimer.Duration - 0.01f;
		Host.Frame();

		Assert.True(Game.EndMenu.gameObject.activeSelf);
		Assert.False(Game.HUD.gameObject.activeSelf);
		Assert.Same(Game.EndGamePlayButton.gameObject, EventSystem.current.currentSelectedGameObject);
		// 600 frames with Escape held change nothing. The puzzle was closed by the round end
		// without a fail, so no PointsLost plays, the player stays Blocked, and score 100 and
		// combo 2 remain.
		Frames(600, KeyCode.Escape);
		Assert.False(puzzle.IsOpen);
		Assert.Equal(Player.States.Blocked, Player.State);
		Assert.Equal((100, 2), (Stats.Score, Stats.ComboLevel));
		Assert.DoesNotContain(Logs, l => l.Text.Contains("plays PointsLost"));

		// Green marks a new best: the deleted save gave zero, so 100 and 2 beat it. The Highest
		// lines still show the old zeroes, while the file now holds the new values.
		var green = new Color(0, 0.75f, 0, 1);
		Assert.Equal(("Score: 100", green), (Game.EndMenuScoreText.text, Game.EndMenuScoreText.color));
		Assert.Equal(("Combo: 2", green), (Game.EndMenuComboText.text, Game.EndMenuComboText.color));
		Assert.Equal("Highest Score: 0", Game.EndMenuHighScoreText.text);
		Assert.Equal("Highest Combo: 0", Game.EndMenuHighComboText.text);
		Assert.Same(Game.WifeGood, Game.WifeImage.sprite);
		Assert.Equal("{\"Highscore\":100,\"MaxComboLevel\":2}", File.ReadAllText(SavePath));
	}

	[Fact]
	public void RoundEnd_WhereTheSaveCannotBeWrittenStillShowsTheResultsAndSaysSo()
	{
		// A directory at the save path makes the write fail. The finally block removes it even if
		// the round throws.
		Directory.CreateDirectory(SavePath);
		try
		{
			StartRound();
			Game.GameTimer.Elapsed = Game.GameTimer.Duration;
			Host.Frame();
		}
		finally
		{
			Directory.Delete(SavePath);
		}

		Assert.True(Game.EndMenu.gameObject.activeSelf);
		Assert.Equal("Score: 0", Game.EndMenuScoreText.text);
		Assert.Single(Logs, l => l.Level == "Error");
		Assert.True(Logged("Couldn't save the score"));
	}

	[Fact]
	public void Restart_ReturnOnTheEndMenuPlaysANewRoundWithNothingOfTheOldOne()
	{
		StartRound();
		Player oldPlayer = Player;
		Puzzle oldPuzzle = Find<Puzzle>();
		// 150 frames let puzzles and markers appear, so the restart has something to clear away.
		Frames(150);
		Game.GameTimer.Elapsed = Game.GameTimer.Duration;
		Host.Frame();
		Press(KeyCode.Return);
		Frames(30);

		// Assert.False passes because the old player and puzzle were destroyed by the restart.
		Assert.False(oldPlayer);
		Assert.False(oldPuzzle);
		Assert.Single(Object.FindObjectsOfType<Player>());
		Assert.Equal(3, Object.FindObjectsOfType<Puzzle>().Length);
		Assert.Equal(0, Game.PuzzleMarkerParent.childCount);
		Assert.Equal(2, Logs.Count(l => l.Text.EndsWith("Init")));
		Assert.Equal((0, 1), (Stats.Score, Stats.ComboLevel));
		Assert.True(Game.HUD.gameObject.activeSelf);
		Assert.False(Game.EndMenu.gameObject.activeSelf);
		Assert.Equal(Player.States.Walking, Player.State);

		// The new round also scores 0, which matches the first round's 0 but doesn't beat it. So
		// the score text stays white and WifeBad shows.
		Game.GameTimer.Elapsed = Game.GameTimer.Duration;
		Host.Frame();
		Assert.Equal(Color.white, Game.EndMenuScoreText.color);
		Assert.Same(Game.WifeBad, Game.WifeImage.sprite);
	}

	[Fact]
	public void Quit_FromTheMainMenusQuitButtonEndsTheProgram()
	{
		Host.Frame();
		// DownArrow moves the selection from Play to the next button the event system finds, which
		// is QuitButton.
		Press(KeyCode.DownArrow);
		Assert.Equal("QuitButton", EventSystem.current.currentSelectedGameObject.name);
		Assert.False(Host.QuitRequested);
		Press(KeyCode.Return);
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void Camera_FollowsThePlayer()
	{
		StartRound();
		Frames(30, KeyCode.S, KeyCode.D);
		Host.Frame();
		// The camera keeps a fixed offset of (-8, 10, -8) from the player's position.
		Assert.Equal(Player.transform.position + new Vector3(-8, 10, -8), Camera.main.transform.position);
	}
}
