/*
 * Runs a mash-the-prompts puzzle. OpenPrompt resets the fill bar and marker to their start X,
 * gives each prompt its control from _promptControls by index, and enables only the first prompt.
 * While the puzzle is open, pressing the active prompt's control plays a sound and pushes the
 * marker a fixed fraction along its track. It then hands the turn to the next prompt in a cycle,
 * and the marker reaching its target solves the puzzle. Every frame the fill bar creeps toward its
 * target regardless of input, and reaching it fails the puzzle.
 */
using UnityEngine;
using Briletia.Extensions;
// Press the alternating prompts fast, the fill bar shows how much time you have
public class Puzzle_FastClick : Puzzle
{
	[Header("Fast Click")]
	[SerializeField] float _spritesOffset;
	[Space]
	[SerializeField] SpriteRenderer _fillSprite;
	[SerializeField, Range(0f, 1f)] float _autoFillSpeed;
	[SerializeField] SpriteRenderer _markerSprite;
	[SerializeField, Range(0f, 0.1f)] float _markerMovement;

	[Space]
	[SerializeField] ButtonPrompt[] _prompts;
	[SerializeField] PlayerControls[] _promptControls;
	
	[Header("Sounds")]
	[SerializeField] Briletia.Sound.SoundEffect _leftPromptEffect;
	[SerializeField] Briletia.Sound.SoundEffect _rightPromptEffect;

	int _currentPromptIndex;
	ButtonPrompt CurrentPrompt => _prompts[_currentPromptIndex];

	const float FILL_START_X = -4.6f;
	const float FILL_TARGET_X = 0f;
	const float MARKER_START_X = -1.96f;
	const float MARKER_TARGET_X = 1.96f;

	protected override void OpenPrompt()
	{
		_fillSprite.transform.SetLocalPosition(Briletia.Extensions.Axes.X, FILL_START_X);
		_markerSprite.transform.SetLocalPosition(Briletia.Extensions.Axes.X, MARKER_START_X);

		_currentPromptIndex = 0;
		for(int i = 0; i < _prompts.Length; i++)
		{
			// _promptControls needs at least as many entries as _prompts.
			_prompts[i].ControlType = _promptControls[i];
			_prompts[i].Disabled = i != _currentPromptIndex;
		}
	}

	protected override void ClosePrompt()
	{
		
	}

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Update()
	{
		base.Update();
		if(!IsOpen)
			return;

		if(_player.Controls.GetKeyDown(CurrentPrompt.ControlType))
		{
			// Index 0 plays the left sound; any other index plays the right one.
			if(_currentPromptIndex == 0)
				_leftPromptEffect.Play(transform);
			else
				_rightPromptEffect.Play(transform);

			// Position is kept as a 0..1 fraction of the track, so a _markerMovement of 0.05 moves
			// the marker from -1.96 to about -1.76 and needs about 20 presses to finish.
			float x = Mathf.InverseLerp(MARKER_START_X, MARKER_TARGET_X, _markerSprite.transform.localPosition.x);
			x = Mathf.Clamp01(x + _markerMovement);
			float newX = Mathf.Lerp(MARKER_START_X, MARKER_TARGET_X, x);

			_markerSprite.transform.SetLocalPosition(Briletia.Extensions.Axes.X, newX);

			if(newX == MARKER_TARGET_X)
			{
				Solve();
				// Returning here skips the fill update, so a solve can't be followed by a fail in
				// the same frame.
				return;
			}
			else
			{
				CurrentPrompt.Disabled = true;
				_currentPromptIndex++;
				_currentPromptIndex %= _prompts.Length;
				CurrentPrompt.Disabled = false;
			}

		}

		float fill = Mathf.InverseLerp(FILL_START_X, FILL_TARGET_X, _fillSprite.transform.localPosition.x);
		// _autoFillSpeed is a fraction per second; 0.2 fills the bar from empty in 5 seconds.
		fill = Mathf.Clamp01(fill + _autoFillSpeed * Time.deltaTime);
		float newFillX = Mathf.Lerp(FILL_START_X, FILL_TARGET_X, fill);
		_fillSprite.transform.SetLocalPosition(Briletia.Extensions.Axes.X, newFillX);
		if(newFillX == FILL_TARGET_X)
		{
			Fail();
		}

	}
}
