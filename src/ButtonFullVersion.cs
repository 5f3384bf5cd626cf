/*
 * Makes a button that opens the sale popup while a sale is running and the full-version popup
 * otherwise. While a sale is active it shows a shield and a countdown label, which SaleTicker
 * rewrites every 0.1 s by rescheduling itself with Invoke. While the button is enabled it listens
 * to SaleController.OnSaleActive, so a sale that starts later switches the button into sale mode
 * and pulses the shield.
 */
using UnityEngine;
using TMPro;
using Zenject;
using System;
using DG.Tweening;

public class ButtonFullVersion : AbstractButton
{
    [Inject] private readonly SaleController _saleController;
    [Inject] private readonly PopupManager _popupManager;
    [Inject] private readonly SoundManager _sndManager;
    [Inject] private readonly CameraTransformConverter _cameraTransformConverter;

    [SerializeField] private GameObject _saleShield;
    [SerializeField] private TextMeshPro _tmpSaleLabel;
    [SerializeField] private GameObject _timerIcon;
    [SerializeField] private Transform _fullVersionText;

    protected override void Awake()
    {
        _tmpSaleLabel.gameObject.SetActive(true);
        base.Awake();

        _saleShield.SetActive(_saleController.SaleIsActive);

        // With no sale, the full-version text stays visible and no ticker is scheduled.
        if (!_saleController.SaleIsActive)
            return;

        Invoke("SaleTicker", 0.1f);
        _fullVersionText.gameObject.SetActive(false);
    }

    private void SaleTicker()
    {
        var timeSpan = TimeSpan.FromSeconds(_saleController.TimeToEndOfSale);
        // Fields are not zero-padded: 3725 s left shows as "1:2:5". TimeSpan.Hours drops whole
        // days.
        _tmpSaleLabel.text = $"{timeSpan.Hours}:{timeSpan.Minutes}:{timeSpan.Seconds}";
        Invoke("SaleTicker", 0.1f);
    }

    protected override void ButtonAction()
    {
        // The flag is saved on every press, whichever popup opens.
        PlayerPrefs.SetInt("PopupSaleOpenFromButton", 1);

        if (_saleController.SaleIsActive)
            _popupManager.ShowPopup(PopupId.Sale, arg: _cameraTransformConverter.Convert(transform));
        else
            _popupManager.ShowPopup(PopupId.FullVersion);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        _saleController.OnSaleActive += OnSaleActive;
    }

    protected override void OnDisable()
    {
        _sndManager.StopSoundGroup(SoundGroup.Voice);
        base.OnDisable();
        _saleController.OnSaleActive -= OnSaleActive;
    }

    private void OnSaleActive()
    {
        _saleShield.SetActive(true);
        _fullVersionText.gameObject.SetActive(false);
        _tmpSaleLabel.gameObject.SetActive(true);

        Invoke("SaleTicker", 0.1f);
        // The shield grows to 1.3 over 0.25 s and then shrinks back to 1 over another 0.25 s.
        _saleShield.transform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.25f).OnComplete(() =>
        {
            _saleShield.transform.DOScale(Vector3.one, 0.25f);
        });
    }
}
