/*
 * Runs a timing puzzle in which a marker bounces between MIN_X and MAX_X. The marker's position is
 * tracked as t from 0 to 1, and only the sweet spot at the end it is heading toward is shown.
 * Pressing interaction inside that sweet spot reverses the marker, plays a pitched sound and
 * raises its speed. Reaching the end without a press reverses it with the border sound and resets
 * the speed to the minimum. Either reversal costs a point, and running out of points solves the
 * puzzle. A press outside both sweet spots fails.
 */
using UnityEngine;
using Briletia.Sound;
using Briletia.Attributes;
using Briletia.Extensions;

// Slide a moving bar to a target before time runs out
public class Puzzle_Swipe : Puzzle
{
    [Header("Swipe")]
    [SerializeField, Range(1, 25)] int _startPoints = 10;
	[SerializeField, MinMax(0f, 12f)] FloatRange _speedRange = new FloatRange(0.2f, 5f);
    [SerializeField, Range(0f, 4f)] float _acceleration = 0.5f;

	[Space]
	[SerializeField, Range(0f, 0.5f)] float _sweetSpotSize = 0.1f;
	[SerializeField] TextMesh _pointsText;

    [Space]
    [SerializeField] SpriteRenderer _marker;
    [SerializeField, Range(0f, 1f)] float _minScale = 0.25f;
    [SerializeField] Transform _sweetSpotLeft;
    [SerializeField] Transform _sweetSpotRight;

    [Space]
    [SerializeField] ButtonPrompt _leftPrompt;
    [SerializeField] ButtonPrompt _rightPrompt;

    [Header("Sounds")]
    [SerializeField] SoundEffect _sweetSpotSound;
    [SerializeField] SoundEffect _borderHitSound;

    int _direction = 0;

	float _currentSpeed;

	const float MIN_X = -2f;
	const float MAX_X = 2f;

	int CurrentPoints
	{
			// The points count is stored only in the text and parsed back on each read.
			get => int.Parse(_pointsText.text);
			set => _pointsText.text = value.ToString();
	}

    protected override void OpenPrompt()
    {
		CurrentPoints = _startPoints;

		_direction = 1;
		_currentSpeed = _speedRange.Min;
		_marker.transform.SetLocalPosition(Briletia.Extensions.Axes.X, MIN_X);

        _sweetSpotLeft.gameObject.SetActive(false);
        _sweetSpotRight.gameObject.SetActive(true);
    }

    protected override void ClosePrompt()
    {
        
    }

		protected override void Awake()
		{
				base.Awake();

				// _sweetSpotSize is a fraction of the 4-unit track: 0.1 gives 0.4 units, centered
				// 0.2 from each end, so the left spot spans -2 to -1.6.
				float size = _sweetSpotSize * (MAX_X - MIN_X);
				_sweetSpotLeft.SetLocalScale(Briletia.Extensions.Axes.X, size);
				_sweetSpotRight.SetLocalScale(Briletia.Extensions.Axes.X, size);


				float x = size * 0.5f;
				
				_sweetSpotLeft.SetLocalPosition(Briletia.Extensions.Axes.X, MIN_X + x);
				_sweetSpotRight.SetLocalPosition(Briletia.Extensions.Axes.X, MAX_X - x);

        _leftPrompt.transform.localScale = _rightPrompt.transform.localScale = Vector3.one;
    }

    protected override void Update()
    {
        base.Update();
        if(!IsOpen)
            return;

				float t = Mathf.InverseLerp(MIN_X, MAX_X, _marker.transform.localPosition.x);
				// Speed is in track fractions per second, so the minimum of 0.2 crosses the track
				// in 5 seconds.
				t = Mathf.Clamp01(t + _direction * _currentSpeed * Time.deltaTime);
				
				float newX = Mathf.Lerp(MIN_X, MAX_X, t);
				_marker.transform.SetLocalPosition(Briletia.Extensions.Axes.X, newX);
				
				float inOutT = Briletia.Helpers.BriletiaMath.ApplyLerp(t, Briletia.Helpers.InterpolationTypes.Smoother);
				float scale = Mathf.Lerp(_minScale, 1f, inOutT);
				// The left prompt mirrors the right one: their scales always sum to 1 + _minScale,
				// so at t = 0 the right is _minScale and the left is 1.
				_leftPrompt.transform.localScale = Vector3.one * (1f + _minScale - scale);
				_rightPrompt.transform.localScale = Vector3.one * scale;
				
				// EARLY
				if(_player.Controls.Interaction_Down)
				{
						bool inSweetSpotAhead = _direction > 0
								? t >= 1f - _sweetSpotSize
								: t <= 0f + _sweetSpotSize;

						if(inSweetSpotAhead)
						{
								ChangeDirection(true);
						}
						else
						{
								// A press inside the sweet spot just left behind is ignored rather
								// than failing.
								bool inSweetSpotBehind = t >= 1f - _sweetSpotSize || t <= 0f + _sweetSpotSize;
								if(!inSweetSpotBehind) Fail();
						}
				}

				// TOO LATE
				bool timeout = _direction > 0
						? newX >= MAX_X
						: newX <= MIN_X;

				if(timeout)
						ChangeDirection(false);
    }

    // ------------------------------------------

    private void ChangeDirection(bool isTimed)
    {
        if(isTimed)
        {
            float t = Mathf.InverseLerp(_speedRange.Min, _speedRange.Max, _currentSpeed);
			_sweetSpotSound.Play(transform, new SoundEffect.CustomOverwrite
            {
                Pitch = 0.5f + t
            });
        }
        else _borderHitSound.Play();

        _direction = -_direction;

        _sweetSpotLeft.gameObject.SetActive(_direction < 0);
        _sweetSpotRight.gameObject.SetActive(_direction > 0);

				// A timed reversal adds _acceleration within the speed range; a border hit drops
				// the speed back to the minimum.
				_currentSpeed = isTimed ? _speedRange.Clamp(_currentSpeed + _acceleration) : _speedRange.Min;
        
				CurrentPoints--;

        if(CurrentPoints <= 0)
        {
            Solve();
        }
    }
}
