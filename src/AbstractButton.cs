using UnityEngine;
using Zenject;

/// <summary>
/// Base of the tappable objects, pressed through their collider. A tap runs ButtonAction when the
/// press is released over the object, or ButtonPressed as soon as it is pressed when
/// _actionOnPress is set; Released runs on every release.
/// </summary>
public abstract class AbstractButton : MonoBehaviour
{
    [Inject] protected SoundManager _soundManager;

    [SerializeField] private bool _actionOnPress;

    protected Collider Collider { get; private set; }

    protected virtual void Awake()
    {
        Collider = GetComponent<Collider>();
    }

    protected virtual void OnEnable() { }

    protected virtual void OnDisable() { }

    private void OnMouseDown()
    {
        if (_actionOnPress)
            ButtonPressed();
    }

    private void OnMouseUp()
    {
        Released();
    }

    private void OnMouseUpAsButton()
    {
        if (!_actionOnPress)
            ButtonAction();
    }

    protected virtual void ButtonAction() { }

    protected virtual void ButtonPressed() { }

    protected virtual void Released() { }

    public void SetColliderState(bool state)
    {
        Collider.enabled = state;
    }
}
