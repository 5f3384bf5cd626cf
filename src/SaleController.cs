/*
 * Runs one time-limited sale. The start time is saved in PlayerPrefs as a JSON-serialized UTC
 * DateTime, next to a started flag. TimeToEndOfSale is recomputed from the clock on each read, and
 * SaleIsActive combines the saved flag, the in-memory flag and the remaining time. StartSale
 * records the start and raises OnSaleActive. In debug builds an OnGUI cheat button in the main
 * menu starts or clears the sale.
 */
using UnityEngine;
using System;
using DG.Tweening;
using Newtonsoft.Json;
using TMPro;
using Zenject;

public class SaleController : MonoBehaviour
{
    [Inject] private AppTimeCounterService _appTimeCounter;
    [Inject] private IDebugService _debug;
    [Inject] private CheatPanel _cheatPanel;
    [Inject] private LevelChanger _levelChanger;
    [Inject] private PopupManager _popupManager;
    [Inject] private readonly CameraTransformConverter _cameraTransformConverter;

    /// <summary>
    /// 21600 s is six hours. Awake replaces it with 600 s in debug builds.
    /// </summary>
    private int _saleTime = 21600;
    private DateTime _saleDateTime;
    private float _startSaleTime;
    private bool _saleIsActive;
    private bool _saleWasStarted;

    private Transform _popupSaleShowWP;

    /// <summary>
    /// The empty default handler lets the event be raised with no subscribers.
    /// </summary>
    public event Action OnSaleActive = () => { };

    private void OnApplicationPause(bool isPaused)
    {
    }

    public void CheckToShowSalePopup()
    {
        if (SaleIsActive)
        {
            // The popup shows only in the last hour (360 s in debug) and only when no other popup
            // is open. It is placed using the waypoint stored by SetPopupSaleShowWaypoint.
            if (TimeToEndOfSale < (Debug.isDebugBuild ? 360 : 3600) && !_popupManager.IsAnyPopupsOpened)
                _popupManager.ShowPopup(PopupId.Sale, arg: _cameraTransformConverter.Convert(_popupSaleShowWP));
        }
    }

    public bool SaleIsActive
    {
        get
        {
            // The saved flag gates the property, so ClearSale ends the sale while _saleIsActive
            // stays true; so does the end of the sale's time while the app stays open.
            if (PlayerPrefs.GetInt("SaleWasStarted") == 0)
                return false;

            return _saleIsActive && TimeToEndOfSale > 0;
        }
    }

    public int TimeToEndOfSale
    {
        get
        {
            // With the sale started 21000 s ago and 21600 s of sale time, 600 is returned. Once
            // the time has passed, the result is clamped to 0.
            var time = _saleTime - (int)(DateTime.UtcNow - _saleDateTime).TotalSeconds;
            return time >= 0 ? time : 0;
        }
    }

    public bool SaleWasStarted => _saleWasStarted;

    private void Awake()
    {
        // The saved start date is read only when the flag says a sale was started.
        if (PlayerPrefs.GetInt("SaleWasStarted") == 1)
        {
            _saleWasStarted = true;
            _saleDateTime = JsonConvert.DeserializeObject<DateTime>(PlayerPrefs.GetString("SaleDateTime"));
        }

        if (Debug.isDebugBuild)
            _saleTime = 600;
        // This runs after the debug override, so a restored sale is measured against the debug
        // length in debug builds.
        _saleIsActive = TimeToEndOfSale > 0;
    }

    public void SetPopupSaleShowWaypoint(Transform showPopupSaleWp)
    {
        _popupSaleShowWP = showPopupSaleWp;
    }

    public void StartSale()
    {
        // Awake reads this saved value back on the next launch.
        PlayerPrefs.SetString("SaleDateTime", JsonConvert.SerializeObject(DateTime.UtcNow));
        PlayerPrefs.SetInt("SaleWasStarted", 1);
        _saleWasStarted = true;
        _saleIsActive = true;
        _saleDateTime = DateTime.UtcNow;
        // State is set before the event, so handlers already see SaleIsActive as true.
        OnSaleActive();
        _debug.Log($"Скидка была активирована на {_saleTime} секунд", Color.magenta);
    }

    #region Cheats

    public void ClearSale()
    {
        // Clearing the flag makes SaleIsActive false at once and stops Awake from restoring the
        // sale later.
        PlayerPrefs.SetInt("SaleWasStarted", 0);
        _saleDateTime = JsonConvert.DeserializeObject<DateTime>(PlayerPrefs.GetString("SaleDateTime"));
    }

    private void OnGUI()
    {
        // The cheat button shows only in debug builds and only in the main menu.
        if (!Debug.isDebugBuild)
            return;

        if (_levelChanger.CurrentLevel != LevelId.MainMenu)
            return;

        var style = GUI.skin.GetStyle("Button");
        style.fontSize = _cheatPanel.FontSize;

        var saleText = SaleIsActive ? "Clear\nsale" : "Active\nsale";

        // Each press toggles the sale: it clears an active sale and starts one otherwise.
        if (GUI.Button(_cheatPanel.CustomButtonPos, saleText, style))
        {
            if (SaleIsActive)
                ClearSale();
            else
                StartSale();
        }
    }

    #endregion
}
