/*
 * Lets the player drag a camera frame toward the pointer, and hides or reshows it as the whale
 * game advances. Pressing the button sets a drag flag that Update polls. While the flag is set,
 * each frame starts a one-second DOTween move toward the cursor's world position, and releasing
 * kills those moves so the frame stops where it is. Minigame controller events hide the frame
 * after each photo or on a win, and the whale's hide event fades it back in.
 */
using DG.Tweening;
using UnityEngine;
public class FrameController : AbstractButton
{
    [SerializeField]
    private PhotoWithWhaleMinigameController _photoWithWhaleMinigameController;
    [SerializeField]
    private WhaleController _whaleController;
    [SerializeField]
    private tk2dSprite _frameSprite;
    [SerializeField]
    private Transform _frame;

    private Vector3 _originalMousePosition;
    private Vector3 _originalFramePosition;
    private Vector3 _cursorPosition;
    private bool _mouseDrag;

    protected override void OnEnable()
    {
        base.OnEnable();
        _photoWithWhaleMinigameController.OnWinGame += WinGame;
        _photoWithWhaleMinigameController.OnNotYetWin += OnNotYetWin;
        _whaleController.OnWhaleHides += OnWhaleHides;
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        _photoWithWhaleMinigameController.OnWinGame -= WinGame;
        _photoWithWhaleMinigameController.OnNotYetWin -= OnNotYetWin;
        _whaleController.OnWhaleHides -= OnWhaleHides;
    }
    
    private void Start()
    {
        _originalFramePosition = _frame.position;
        // Only the z of this copy is read, in MouseDrag, so the frame keeps its starting depth
        // while it follows the cursor.
        _originalMousePosition = _frame.position;
    }

    private void Update()
    {
        MouseDrag();
    }

    protected override void ButtonPressed()
    {
        _mouseDrag = true;
    }

    protected override void Released()
    {
        _mouseDrag = false;
        _frame.DOKill();
    }

    private void MouseDrag()
    {
        if (_mouseDrag)
        {
            _cursorPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            _cursorPosition.z = _originalMousePosition.z;
            // While dragging, a new one-second tween toward the latest cursor position starts on
            // every Update, and Released kills all of them together.
            _frame.DOMove(_cursorPosition, 1);
        }
    }

    private void OnNotYetWin()
    {
        _frameSprite.SetAlpha(0);
        _frame.gameObject.SetActive(false);
    }

    private void OnWhaleHides()
    {
        // The frame is reactivated when the fade starts, which undoes OnNotYetWin setting its
        // alpha to zero and deactivating it.
        _frameSprite.SetAlpha(1, 0.3f).OnStart(() => _frame.gameObject.SetActive(true));
    }

    private void WinGame()
    {
        Collider.enabled = false;
        _frame.gameObject.SetActive(false);
    }
}
