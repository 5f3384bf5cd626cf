using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

/// <summary>
/// Opens popups on top of each other under this object (the popup camera) and closes the top one.
/// A level load drops every open popup.
/// </summary>
public class PopupManager : MonoBehaviour
{
    [Inject] private readonly PopupFactory _popupFactory;
    [Inject] private readonly LevelChanger _levelChanger;

    [SerializeField] private PopupCamera _popupCamera;

    private readonly List<PopupScreen> _popups = new List<PopupScreen>();

    public event Action<PopupId> OnPopupShow;
    public event Action<PopupId> OnPopupClose;

    public PopupCamera PopupCamera => _popupCamera;

    public bool IsAnyPopupsOpened => _popups.Count > 0;

    private void OnEnable()
    {
        _levelChanger.OnStartLoad += DropAll;
    }

    private void OnDisable()
    {
        _levelChanger.OnStartLoad -= DropAll;
    }

    /// <summary>
    /// arg goes to the popup's [Inject] members, each matched by type. onShown runs when the show
    /// animation ends.
    /// </summary>
    public void ShowPopup(PopupId popupId, Action onShown = null, params object[] arg)
    {
        var popup = _popupFactory.Create(popupId, transform, arg ?? new object[0]);
        _popups.Add(popup);
        OnPopupShow?.Invoke(popupId);
        popup.Show(onShown);
    }

    /// <summary>
    /// Asks the top popup to hide; it is removed when its hide ends (a popup may refuse).
    /// </summary>
    public void ClosePopup()
    {
        if (_popups.Count == 0)
            return;

        var popup = _popups[_popups.Count - 1];
        popup.Hide(() =>
        {
            if (!_popups.Remove(popup))
                return;
            Destroy(popup.gameObject);
            OnPopupClose?.Invoke(popup.PopupId);
        });
    }

    private void DropAll(LevelId nextLevel)
    {
        _popups.ForEach(a => Destroy(a.gameObject));
        _popups.Clear();
    }
}
