/*
 * Drives the in-game HUD: the score text, the home-o-meter sprite and an analog clock. Awake
 * stores this instance in the static Handle and loads the meter sprites, so it must run before any
 * call to the static UpdateHUD. UpdateHUD reads Game.StatsRuntime and the game timer's progress.
 * It maps that progress linearly onto the clock span between _startTime and _endTime, then rotates
 * the two hands.
 */
using UnityEngine;
using UnityEngine.UI;
using Briletia.Extensions;

public class GameHUD : MonoBehaviour
{
	[System.Serializable]
	public struct ClockTime
	{
		[SerializeField, Range(0, 23)] int _hours;
		[SerializeField, Range(0, 59)] int _minutes;

		public int Hours => _hours;
		public int Minutes => _minutes;
		public int Total => _hours * 60 + _minutes;
		
		public ClockTime(int hours, int minutes)
		{
			_hours = hours;
			_minutes = minutes;
		}

		public ClockTime(int total)
		{
			_hours = total / 60;
			_minutes = total % 60;
		}
	}

	[SerializeField] Text ScoreText;
	[SerializeField] Image HomeOMeter;
	Sprite[] _homeOMeterSprites;
	
	static GameHUD Handle;
	void Awake()
	{
		Handle = this;
		_homeOMeterSprites = Resources.LoadAll<Sprite>("Home-o-meter/");        
	}

	public static void UpdateHUD() => Handle.UpdateDisplay();
	void UpdateDisplay()
	{
		PlayerStats stats = Game.StatsRuntime;

		ScoreText.text = stats.Score.ToString();
		
		// Combo level 1 shows sprite 0. Levels below 1 stay on the first sprite, and levels past
		// the sprite count stay on the last.
		int spritesIndex = Mathf.Clamp(stats.ComboLevel - 1, 0, _homeOMeterSprites.Length - 1);
		HomeOMeter.sprite = _homeOMeterSprites[spritesIndex];

		// [ --- Clock --- ]
		int diff = _endTime.Total - _startTime.Total;
		// An end before the start wraps past midnight, e.g. 22:00 to 02:00 gives 120 - 1320 + 1440
		// = 240 minutes.
		if(diff < 0) diff += 1440; // 1440 (total minuts in one day)

		int currentClockTotal = _startTime.Total + Mathf.FloorToInt(Game.Handle.GameTimer.Progress * diff);

		SetClock(new ClockTime(currentClockTotal));
	}

	[SerializeField] bool _smoothHourDisplay = true;
	[SerializeField] ClockTime _startTime = new ClockTime(9, 0);
	[SerializeField] ClockTime _endTime = new ClockTime(17, 0);
	[Header("Game clock")]
	[SerializeField] Image _hourHandle;
	[SerializeField] Image _minuteHandle;
	void SetClock(ClockTime time)
	{
			// The hands turn negatively about Z, 30 degrees per hour and 6 per minute. With
			// smoothing, 9:30 puts the hour hand at -270 - 15 = -285.
			float hourRot = -30f * time.Hours;
			if(_smoothHourDisplay)
				hourRot -= 0.5f * time.Minutes;

			_hourHandle.transform.SetLocalRotation(Briletia.Extensions.Axes.Z, hourRot);
			_minuteHandle.transform.SetLocalRotation(Briletia.Extensions.Axes.Z, -6f * time.Minutes);
	}
}
