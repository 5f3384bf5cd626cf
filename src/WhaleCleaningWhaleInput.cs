/*
 * Turns press, drag and release on a UI item into brushing. While pressed, the brush is parented
 * to a pointer that follows the mouse within clamped bounds. Every frame, a ray from the pointer
 * hits layer 11 colliders and fades any WhaleCleaningSegment found. Releasing unparents the brush
 * and leaves it at the pointer. The UI raycaster is off during a press and back on after release.
 */
using DG.Tweening;
using UnityEngine;
using Zenject;

public class WhaleCleaningWhaleInput : MonoBehaviour
{
    [Inject] private readonly SoundManager _soundManager;

    [SerializeField] private tk2dUIItem _uiItem;
    [Inject(Id = "MainCamera")] private tk2dCamera _camera;
    [SerializeField] private Transform _brushTransform;
    [SerializeField] private Animator _animator;
    [SerializeField] private Transform _pointer;
    [SerializeField] private tk2dUICamera _uiRaycaster;
    [SerializeField] private Vector2 _clampfHorizontal;
    [SerializeField] private Vector2 _clampfVerticlal;

    private bool _isPressed;
    private Vector3 _startPos;

    private bool _isEnabled = true;

    public bool IsEnabled
    {
        get
        {
            return _isEnabled;
        }
        set
        {
            _isEnabled = value;

            if (!value)
            {
                // OnUp does nothing unless a press is active. Otherwise it restores the UI
                // raycaster and unparents the brush before the tween back to the start.
                OnUp();
                _isPressed = value;
                _animator.SetBool("drawing", _isPressed);
                _brushTransform.DOKill();
                _brushTransform.DOMove(_startPos, 1f);
            }
            
        }
    }

    private void Awake()
    {
        _startPos = _brushTransform.position;
    }
    private void OnEnable()
    {
        _uiItem.OnDown += OnPress;
        _uiItem.OnUp += OnUp;
    }
    private void OnPress()
    {
        if (_isPressed || !_isEnabled)
            return;

        _uiRaycaster.enabled = false;
        _isPressed = true;
        _animator.SetBool("drawing", _isPressed);
        SetPointerPos();
        _brushTransform.DOKill();
        // Parenting to the pointer and tweening to local zero makes the brush settle on the
        // pointer and then follow it.
        _brushTransform.SetParent(_pointer);
        _brushTransform.DOLocalMove(Vector3.zero, 0.5f);
    }
    private void OnUp()
    {
        if (!_isPressed)
            return;

        _uiRaycaster.enabled = true;
        SetPointerPos();

        _isPressed = false;
        _animator.SetBool("drawing", _isPressed);
        _brushTransform.SetParent(null);
        _brushTransform.DOKill();
        _brushTransform.DOMove(_pointer.position, 0.3f);
    }
    private void Update()
    {
        if (!_isPressed || !_isEnabled)
            return;

        SetPointerPos();

        RaycastHit hitInfo;
        Vector3 pos = _pointer.position;
        // The ray starts at the camera's depth and points along +z, so it finds segments ahead of
        // the camera whatever their own z.
        pos.z = _camera.transform.position.z;

        if (Physics.Raycast(new Ray(pos, Vector3.forward), out hitInfo, Mathf.Infinity, 1 << 11))
        {
            var segment = hitInfo.collider.GetComponent<WhaleCleaningSegment>();

            if (segment != null)
            {
                // The scrub sound starts only when it is not already playing, so it is not
                // restarted every frame.
                if (!_soundManager.IsPlayed("s_whaleClean"))
                    _soundManager.PlaySfx("s_whaleClean", string.Empty);

                segment.FadeOut();
            }
        }

    }
    private void SetPointerPos()
    {
        var mousePos = _camera.ScreenCamera.ScreenToWorldPoint(Input.mousePosition);
        mousePos.x = Mathf.Clamp(mousePos.x, _clampfHorizontal.x, _clampfHorizontal.y);
        mousePos.y = Mathf.Clamp(mousePos.y, _clampfVerticlal.x, _clampfVerticlal.y);
        // Only x and y follow the mouse; the pointer keeps its own depth.
        mousePos.z = _pointer.position.z;
        _pointer.position = mousePos;
    }
    private void OnDisable()
    {
        _uiItem.OnDown -= OnPress;
        _uiItem.OnUp -= OnUp;
    }
}
