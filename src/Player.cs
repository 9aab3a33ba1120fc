/*
 * Moves a hopping character and hands it over to puzzles through a small state machine read each
 * frame in Update. While Walking, input drives movement and a press of the interaction key picks
 * the nearest active interactable within reach; if that is a Puzzle, the player opens it,
 * subscribes to its close event and switches to PuzzleSolving. In that state only the back key is
 * read, and it fails the puzzle. When the puzzle reports it has closed, the handler unsubscribes
 * and returns the player to Walking. ControlScheme turns logical controls into key arrays in which
 * any held key counts.
 */
using System.Linq;
using System;
using UnityEngine;
using Briletia.Sound;
using Briletia.Extensions;
using Briletia.Helpers;

public class Player : MonoBehaviour
{
    #region SERIALIZE FIELDS
    [SerializeField] private Rigidbody _body = null;
    [SerializeField] private ControlScheme _controls = null;
    [SerializeField][Range(0, 15)] private float _speed = 5f;
    [SerializeField][Range(0, 4)] private float _rotationSpeed = 2f;
    [SerializeField] private bool _correctPerspective = true;
    [SerializeField] private LayerMask _interactionMask = 0;
    [Space]
    [SerializeField][Range(0, 5)] private float _interactionRadius = 1.5f;

    [Header("'Animation'")]
    [SerializeField][Range(0, 4)] private float _jumpHeight = 1f;
    [SerializeField][Range(0, 15)] private float _jumpSpeed = .5f;
    [SerializeField][Range(0, 180)] private float _maxBackLean = 15f;
    [SerializeField][Range(0, 180)] private float _maxSideLean = 15f;

    [Header("Sounds")]
    [SerializeField] private SoundEffect _movementSound1 = null;
    [SerializeField] private SoundEffect _movementSound2 = null;
    #endregion

    // Public
    public ControlScheme Controls { get { return _controls; } }

    // State
    public States State = States.Walking;

    // Private
    private Puzzle _currentPuzzle = null;
    /// <summary>
    /// Resting height captured in Start; every movement frame sets Y to this baseline plus the
    /// current hop offset.
    /// </summary>
    private float _originalY = 0;

    /// <summary>
    /// Hop phase from 0 to 1: height follows sin(phase·π), so 0 and 1 are grounded and 0.5 is the
    /// top of the hop.
    /// </summary>
    private float _jumpT = 0;
    /// <summary>
    /// Flips sign after each completed hop so the side lean alternates left and right.
    /// </summary>
    private int _sideLeanDirection = 1;

    private void Start()
    {
        _originalY = transform.position.y;
    }

    private void Update()
    {
        switch (State)
        {
            case States.Blocked:
                break;

            case States.Walking:
                UpdateMovement();
                SearchForInteractables();
                break;

            case States.Carrying:
                UpdateMovement();
                break;

            case States.PuzzleSolving:
                CheckCancelPuzzle();

                break;
        }
    }

    private void UpdateMovement()
    {
        // Each axis becomes -1, 0 or 1, with Right winning over Left and Up over Down when both
        // are held; normalizing keeps diagonals from being faster, so (1,0,1) becomes about
        // (0.707,0,0.707).
        Vector3 movement = new Vector3(
            _controls.Right ? 1 : (_controls.Left ? -1 : 0),
            0,
            _controls.Up ? 1 : (_controls.Down ? -1 : 0)
        ).normalized;

        // get values that emulates jump
        if (movement != Vector3.zero)
        {
            // Turns the input direction about the vertical axis by 45 degrees when
            // _correctPerspective is set, otherwise by 90.
            movement = Quaternion.Euler(0, _correctPerspective ? 45 : 90, 0) * movement;

            Quaternion finalRot = Quaternion.LookRotation(movement, Vector3.up);
            // Turning is capped at _rotationSpeed full turns per second; with the default 2 that
            // is 720 degrees per second, scaled by the frame time.
            transform.rotation = Quaternion.RotateTowards(
                transform.rotation,
                finalRot,
                _rotationSpeed * 360 * Time.deltaTime);

            // Velocity is only written while a direction is held; this method never zeroes it when
            // input stops.
            _body.velocity = movement * _speed;

            _jumpT += _jumpSpeed * Time.deltaTime;
            // When the phase passes 1 a hop is complete: one of the two step sounds is chosen at
            // random, the lean side flips and the phase wraps, so 1.1 becomes 0.1.
            if (_jumpT > 1)
            {
                var sound = UnityEngine.Random.Range(0, 2) == 0 ? _movementSound1 : _movementSound2;
                sound.Play(transform);
                _sideLeanDirection = -_sideLeanDirection;
                _jumpT %= 1;
            }
        }
        else
        {
            // With no input, a phase still on the rising half is mirrored onto the falling half
            // (0.3 becomes 0.7), so the character comes back down instead of climbing to the top;
            // MoveTowards then settles it at 1, the grounded pose.
            if (_jumpT < 0.5f)
                _jumpT = 0.5f + (0.5f - _jumpT);

            _jumpT = Mathf.MoveTowards(_jumpT, 1f, _jumpSpeed * Time.deltaTime);
        }

        // calculate position on jump
        float jumpVal = Mathf.Sin(_jumpT * Mathf.PI);

        // position
        transform.SetPosition(Axes.Y, Mathf.Lerp(
            _originalY,
            _originalY + _jumpHeight,
            jumpVal
        ));

        // rotation
        float val = _jumpT > 0.5f ? 1 - _jumpT : _jumpT;
        // val folds the phase so it peaks at the top of the hop and never exceeds 0.5; the back
        // lean is negated so the character tips backwards.
        float xRot = -BriletiaMath.Lerp(0, _maxBackLean, val, InterpolationTypes.Smoother);
        float zRot = BriletiaMath.Lerp(0, _maxSideLean, val, InterpolationTypes.Smooth);

        transform.SetRotation(Axes.X, xRot);
        transform.SetRotation(Axes.Z,  zRot * _sideLeanDirection);
    }

    private void SearchForInteractables()
    {
        // The search only runs on the frame the interaction key goes down, not while it is held.
        if (!_controls.Interaction_Down)
            return;

        // loop through physics overlap sphere searching for an object with I_Interactable interface
        I_Interactable closestInteractable = null;
        float closestDistance = float.MaxValue;

        // Triggers are ignored and only layers in _interactionMask are tested;
        // GetComponentInParent lets a child collider resolve to the interactable that owns it.
        foreach (var collider in Physics.OverlapSphere(transform.position, _interactionRadius, _interactionMask, QueryTriggerInteraction.Ignore))
        {
            var interactable = collider.GetComponentInParent<I_Interactable>();
            if (interactable == null || !interactable.IsInteractable)
            {
                continue;
            }

            // Distance is measured to the interactable's transform, not to the collider that was
            // hit.
            var interactablePosition = (interactable as MonoBehaviour).transform.position;
            var diff = interactablePosition - transform.position;

            float magnitude = diff.magnitude;

            if(magnitude < closestDistance)
            {
                closestInteractable = interactable;
                closestDistance = magnitude;
            }
        }

        if(closestInteractable == null)
        {
            Debug.LogFormat("No active interactable found in {0} unit radius.", _interactionRadius);
        }
        else
        {
            // Only a Puzzle starts an interaction; any other interactable that is the closest one
            // leaves the player unchanged.
            if(closestInteractable is Puzzle)
            {
                _currentPuzzle = closestInteractable as Puzzle;
                _currentPuzzle.Open(this);
                // The handler removes itself in ExitPuzzleAction, so each opened puzzle carries
                // one subscription at a time.
                _currentPuzzle.OnPuzzleClosed += ExitPuzzleAction;

                State = States.PuzzleSolving;
            }
        }
    }

    private void CheckCancelPuzzle()
    {
        if (_controls.Menu_Down)
        {
            // Failing does not change State here; the player only returns to Walking when the
            // puzzle raises OnPuzzleClosed.
            _currentPuzzle.Fail();
        }
    }

    public void ExitPuzzle()
    {
        if (State != States.PuzzleSolving)
            return;

        _currentPuzzle.Exit();
    }

    private void ExitPuzzleAction(PuzzleCloseTypes closeType)
    {
        _currentPuzzle.OnPuzzleClosed -= ExitPuzzleAction;
        _currentPuzzle = null;

        // Only PuzzleSolving reverts to Walking, so a state set from outside while the puzzle was
        // open, such as Blocked, is kept.
        if (State == States.PuzzleSolving)
            State = States.Walking;
    }

    #region INTERNAL TYPES
    public enum States
    {
        Blocked,
        Walking,
        Carrying,
        PuzzleSolving,
    }

    [Serializable]
    public class ControlScheme
    {
        #region SERIALIZE FIELDS
        /// <summary>
        /// Each logical control maps to several keys; pressing any one of them counts as that
        /// control.
        /// </summary>
        [SerializeField] KeyCode[] up = new KeyCode[] { KeyCode.W, KeyCode.UpArrow };
        [SerializeField] KeyCode[] down = new KeyCode[] { KeyCode.S, KeyCode.DownArrow };
        [SerializeField] KeyCode[] left = new KeyCode[] { KeyCode.A, KeyCode.LeftArrow };
        [SerializeField] KeyCode[] right = new KeyCode[] { KeyCode.D, KeyCode.RightArrow };
        [SerializeField] KeyCode[] interaction = new KeyCode[] { KeyCode.Space, KeyCode.Return };
        [SerializeField] KeyCode[] back = new KeyCode[] { KeyCode.Escape, KeyCode.Backspace };
        #endregion

        #region PROPERTIES
        public bool Up { get { return GetKey(up); } }
        public bool Down { get { return GetKey(down); } }
        public bool Left { get { return GetKey(left); } }
        public bool Right { get { return GetKey(right); } }
        public bool Interaction { get { return GetKey(interaction); } }
        public bool Interaction_Down { get { return GetKeyDown(interaction); } }
        public bool Interaction_Up { get { return GetKeyUp(interaction); } }

        public bool Menu_Down { get { return GetKeyDown(back); } }
        #endregion

        /// <summary>
        /// This mirrors the properties above for callers holding a PlayerControls value; a value
        /// not listed returns false.
        /// </summary>
        public bool GetKey(PlayerControls control)
        {
            switch (control)
            {
                case PlayerControls.Up: return GetKey(up);
                case PlayerControls.Down: return GetKey(down);
                case PlayerControls.Left: return GetKey(left);
                case PlayerControls.Right: return GetKey(right);
                case PlayerControls.Interaction: return GetKey(interaction);
                case PlayerControls.Back: return GetKey(back);
            }

            return false;
        }
        
        public bool GetKeyDown(PlayerControls control)
        {
            switch (control)
            {
                case PlayerControls.Up: return GetKeyDown(up);
                case PlayerControls.Down: return GetKeyDown(down);
                case PlayerControls.Left: return GetKeyDown(left);
                case PlayerControls.Right: return GetKeyDown(right);
                case PlayerControls.Interaction: return GetKeyDown(interaction);
                case PlayerControls.Back: return GetKeyDown(back);
            }

            return false;
        }

        public bool GetKeyUp(PlayerControls control)
        {
            switch (control)
            {
                case PlayerControls.Up: return GetKeyUp(up);
                case PlayerControls.Down: return GetKeyUp(down);
                case PlayerControls.Left: return GetKeyUp(left);
                case PlayerControls.Right: return GetKeyUp(right);
                case PlayerControls.Interaction: return GetKeyUp(interaction);
                case PlayerControls.Back: return GetKeyUp(back);
            }

            return false;
        }

        private bool GetKey(KeyCode[] keys)
        {
            // Any returns false for an empty array, so a control with no keys bound is never
            // reported as pressed.
            return keys.Any(key => Input.GetKey(key));
        }

        public bool GetKeyDown(KeyCode[] keys)
        {
            return keys.Any(key => Input.GetKeyDown(key));
        }

        public bool GetKeyUp(KeyCode[] keys)
        {
            return keys.Any(key => Input.GetKeyUp(key));
        }
    }
    #endregion
}
