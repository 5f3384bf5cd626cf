/*
 * Turns a press on a UI item into brush painting over map segments. A press attaches the brush to
 * a pointer that follows the cursor. While pressed, each Update casts a ray from the cursor
 * against layer 11 and fades in every MapDrawingSegment it hits, playing the paint sound and
 * running particles only while something is hit. Releasing detaches the brush and moves it to the
 * pointer's last spot, and setting IsEnable to false first releases, then sends the brush back to
 * its start position.
 */
using DG.Tweening;
using UnityEngine;
using Zenject;

public class MapDrawingMapInput : MonoBehaviour
{
    [Inject]
    private readonly SoundManager _soundManager;

    [Inject(Id = "MainCamera")]
    private tk2dCamera _camera;

    [SerializeField]
    private tk2dUIItem _uiItem;
    [SerializeField]
    private Transform _brushTransform;
    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private ParticleSystem _particleSystem;
    [SerializeField]
    private Transform _pointer;
    [SerializeField]
    private tk2dUICamera _uiRaycaster;
    
    private Vector3 _startPos;
    private bool _isPressed;
    private bool _isEnable = true;
    public bool IsEnable
    {
        get
        {
            return _isEnable;
        }
        set
        {
            // OnUp has to run before _isEnable is cleared, because it returns early once input is
            // disabled.
            if (!value)
            {
                OnUp();
                _animator.SetBool("drawing", value);
                _particleSystem.gameObject.SetActive(false);
                _brushTransform.DOKill();
                _brushTransform.DOMove(_startPos, 1.3f);
            }
            _isEnable = value;
        }
    }
    private void Awake()
    {
        // Brush starting position, which the brush returns to when input is disabled.
        _startPos = _brushTransform.position;
    }
    private void OnEnable()
    {
        _uiItem.OnDown += OnPress;
        _uiItem.OnUp += OnUp;
    }

    private void OnPress()
    {
        if (_isPressed || !_isEnable)
        {
            return;
        }
        // The UI raycaster stays off for the whole stroke and is turned back on in OnUp.
        _uiRaycaster.enabled = false;
        _isPressed = true;
        _animator.SetBool("drawing", _isPressed);
        SetPointerPos();
        _brushTransform.DOKill();
        // Parenting the brush to the pointer and easing its local position to zero makes it follow
        // the pointer, which SetPointerPos moves on each Update.
        _brushTransform.SetParent(_pointer);
        _brushTransform.DOLocalMove(Vector3.zero, 0.5f);
    }

    private void OnUp()
    {
        if (!_isPressed || !_isEnable)
        {
            return;
        }
        _uiRaycaster.enabled = true;
        _particleSystem.Stop();
        SetPointerPos();
        _isPressed = false;
        _animator.SetBool("drawing", _isPressed);
        // Once detached, the brush glides to the pointer's last position instead of following it
        // any further.
        _brushTransform.SetParent(null);
        _brushTransform.DOKill();
        _brushTransform.DOMove(_pointer.position, 0.3f);
    }

    private void Update()
    {
        if (!_isPressed || !_isEnable)
        {
            return;
        }
        SetPointerPos();
        var isPainting = false;
        var ray = _camera.ScreenCamera.ScreenPointToRay(Input.mousePosition);
        // RaycastAll returns every collider along the ray, so one stroke can fill overlapping
        // segments at once; FadeIn skips segments that are already filled.
        var hits = Physics.RaycastAll(ray, Mathf.Infinity, 1 << 11);
        if (!hits.IsNullOrEmpty())
        {
            foreach (var hit in hits)
            {
                var segment = hit.collider.GetComponent<MapDrawingSegment>();
                if (segment != null)
                {
                    // Checking IsPlayed stops the paint sound from restarting on every hit and
                    // every frame.
                    if (!_soundManager.IsPlayed("s_mapPaint"))
                    {
                        _soundManager.PlaySfx("s_mapPaint");
                    }
                    if (!isPainting)
                    {
                        isPainting = true;
                    }
                    segment.FadeIn();
                }
            }
        }
        if (isPainting)
        {
            if (!_particleSystem.isPlaying)
            {
                _particleSystem.Play();
            }
        }
        else
        {
            // Stops on frames where the ray hits no segment, so particles appear only over
            // paintable area.
            _particleSystem.Stop();
        }
    }

    private void SetPointerPos()
    {
        var pos = _camera.ScreenCamera.ScreenToWorldPoint(Input.mousePosition);
        // Keeps the pointer's own depth, so only its x and y follow the cursor.
        pos.z = _pointer.position.z;
        _pointer.position = pos;
    }

    private void OnDisable()
    {
        _uiItem.OnDown -= OnPress;
        _uiItem.OnUp -= OnUp;
    }
}
