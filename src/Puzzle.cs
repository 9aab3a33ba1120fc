/*
 * Base behaviour for an interactable puzzle: Open stores the player, shows the controls and calls
 * the subclass prompt, while Solve, Fail and Exit all funnel into Close. Close applies the
 * game-level outcome and starts a coroutine that tears the puzzle down and then raises
 * OnPuzzleClosed. While IsInteractable is set, Update pulses a tint on the renderer's materials;
 * otherwise the tint is reset to zero.
 */
using System.Collections;
using UnityEngine;
using Briletia.Helpers;

public abstract class Puzzle : MonoBehaviour, I_Interactable
{
    [SerializeField] private PuzzleTypes _type = default;
    [SerializeField] protected MeshRenderer _renderer = null;
    [SerializeField] private GameObject _controlsParent = null;
    [SerializeField] protected Sprite _icon = null;

    [Header("Sounds")]
    [SerializeField] private Briletia.Sound.SoundEffect _solvedSound = null;
    [SerializeField] private Briletia.Sound.SoundEffect _failedSound = null;

    protected Player _player = null;
    private bool _closing = false;

    private float _tintT = 0;
    private int _tintDirection = 1;
    private const float MIN_TINT = 0;
    private const float MAX_TINT = 0.5f;
    private const float TINT_SPEED = 0.5f;

    protected abstract void OpenPrompt();
    protected abstract void ClosePrompt();

    public System.Action<PuzzleCloseTypes> OnPuzzleClosed;

    public PuzzleTypes Type => _type;
    public Sprite Icon => _icon;

    public bool IsOpen { get; private set; }
    public bool IsSolved { get; private set; }
    public bool IsInteractable { get; set; }

    public void Open(Player p)
    {
        Debug.LogFormat("Now opening puzzle '{0}'", name);

        // The log above runs even for a repeated call, but a puzzle that is already open keeps its
        // first player.
        if (IsOpen)
            return;

        _player = p;
        _controlsParent.gameObject.SetActive(true);
        OpenPrompt();
        IsOpen = true;
    }

    public void Solve()
    {
        // Checking _closing first keeps a second Solve during teardown from replaying the sound.
        if (_closing)
            return;

        _solvedSound.Play();
        Close(PuzzleCloseTypes.Solve);
    }

    public void Fail()
    {
        if (_closing)
            return;

        _failedSound.Play();
        Close(PuzzleCloseTypes.Fail);
    }

    public void Exit()
        => Close(PuzzleCloseTypes.Exit);

    private void Close(PuzzleCloseTypes type)
    {
        Debug.LogFormat("Now closing puzzle '{0}'", name);

        if (!IsOpen || _closing)
            return;

        // Exit matches neither branch, so it closes without a penalty and without marking the
        // puzzle solved.
        _closing = true;
        if (type == PuzzleCloseTypes.Fail)
        {
            Game.IncurComboPenalty();
        }
        else if (type == PuzzleCloseTypes.Solve)
        {
            IsSolved = true;
            Game.RemovePuzzle(this);
        }

        StartCoroutine(CloseRoutine(type));
    }

    private IEnumerator CloseRoutine(PuzzleCloseTypes type)
    {
        // Teardown waits one frame, so IsOpen stays true until then and an Open call in that frame
        // is ignored, while a second Solve, Fail or Exit is dropped; listeners hear OnPuzzleClosed
        // only after the controls are hidden.
        yield return null;

        _controlsParent.gameObject.SetActive(false);
        ClosePrompt();
        IsOpen = false;
        _closing = false;
        OnPuzzleClosed?.Invoke(type);
    }

    protected virtual void Awake()
    {
        _controlsParent.gameObject.SetActive(false);
    }

    protected virtual void Update()
    {
        DoBlinking();
    }

    protected void DoBlinking()
    {
        // The reset runs only when the tint is not already at the minimum, so the materials are
        // written once rather than every frame.
        if (!IsInteractable)
        {
            if (_tintT != MIN_TINT)
            {
                _tintT = MIN_TINT;
                _tintDirection = 1;
                UpdateMaterialTints(MIN_TINT);
            }

            return;
        }

        // At TINT_SPEED 0.5 a full sweep from 0 to 0.5 takes one second; the clamp then lands
        // exactly on the bound, so the equality test below can reverse the direction.
        _tintT = Mathf.Clamp(_tintT + _tintDirection * TINT_SPEED * Time.deltaTime, MIN_TINT, MAX_TINT);
        float x = BriletiaMath.Lerp(MIN_TINT, MAX_TINT, _tintT, InterpolationTypes.Smoother);
        UpdateMaterialTints(x);

        if (_tintT == MIN_TINT || _tintT == MAX_TINT)
            _tintDirection = -_tintDirection;
    }

    private void UpdateMaterialTints(float t)
    {
        // Writes the value to every material of the renderer, not only the first.
        foreach (var m in _renderer.materials)
            m.SetFloat("_TintEffect", t);
    }
}
