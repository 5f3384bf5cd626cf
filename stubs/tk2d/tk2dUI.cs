// Stand-in for tk2d (2D Toolkit) UI: items raise their events from the engine's mouse messages, no rendering.
using System;
using UnityEngine;

public class tk2dUIManager : MonoBehaviour
{
    private static tk2dUIManager _instance;

    [SerializeField] private bool _inputEnabled = true;

    static tk2dUIManager()
    {
        Engine.OnReset += () => _instance = null;
    }

    public static tk2dUIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<tk2dUIManager>();
                if (_instance == null)
                {
                    _instance = new GameObject("tk2dUIManager").AddComponent<tk2dUIManager>();
                }
            }
            return _instance;
        }
    }

    public bool InputEnabled
    {
        get { return _inputEnabled; }
        set { _inputEnabled = value; }
    }

    /// <summary>True unless a live manager has input turned off.</summary>
    internal static bool AcceptsInput
    {
        get { return _instance == null || _instance._inputEnabled; }
    }

    /// <summary>The camera of the first enabled UI camera, else the main camera.</summary>
    public Camera GetUICameraForControl(GameObject control)
    {
        foreach (var uiCamera in FindObjectsOfType<tk2dUICamera>())
        {
            var camera = uiCamera.enabled ? uiCamera.GetComponent<Camera>() : null;
            if (camera != null)
            {
                return camera;
            }
        }
        return Camera.main;
    }
}

public class tk2dUIItem : MonoBehaviour
{
    public event Action OnDown;
    public event Action OnUp;
    public event Action OnClick;

    /// <summary>The object told by name of a press and of its end, as set in the editor.</summary>
    public GameObject sendMessageTarget;
    public string SendMessageOnDownMethodName = "", SendMessageOnUpMethodName = "";

    private bool _pressed, _releasedEarly;

    private void Send(string method)
    {
        if (sendMessageTarget != null && method.Length > 0) sendMessageTarget.SendMessage(method);
    }

    private void OnMouseDown()
    {
        if (!tk2dUIManager.AcceptsInput) return;
        _pressed = true;
        _releasedEarly = false;
        OnDown?.Invoke();
        Send(SendMessageOnDownMethodName);
    }

    private void OnMouseUp()
    {
        if (!tk2dUIManager.AcceptsInput || _releasedEarly) return;
        _pressed = false;
        OnUp?.Invoke();
        Send(SendMessageOnUpMethodName);
    }

    private void OnMouseUpAsButton()
    {
        if (tk2dUIManager.AcceptsInput && !_releasedEarly) OnClick?.Invoke();
    }

    /// <summary>Ends the press at once: OnUp now, and nothing when the pointer is lifted.</summary>
    public void Release()
    {
        if (!_pressed) return;
        _pressed = false;
        _releasedEarly = true;
        OnUp?.Invoke();
        Send(SendMessageOnUpMethodName);
    }
}

public class tk2dUIProgressBar : MonoBehaviour
{
    [SerializeField] private float _percent;

    /// <summary>Progress from 0 to 1.</summary>
    public float Value
    {
        get { return _percent; }
        set { _percent = Mathf.Clamp01(value); }
    }
}
