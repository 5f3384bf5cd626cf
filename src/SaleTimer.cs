/*
 * Shows the time left in the sale on a label. Starting from Awake, SaleTicker rewrites the label
 * and reschedules itself every 0.1 s.
 */
using UnityEngine;
using TMPro;
using Zenject;
using System;

public class SaleTimer : MonoBehaviour
{
    [Inject] private SaleController _saleController;

    [SerializeField] private TextMeshPro _tmpLabel;

    private void Awake()
    {
        SaleTicker();
    }

    private void SaleTicker()
    {
        var timeSpan = TimeSpan.FromSeconds(_saleController.TimeToEndOfSale);
        // Fields are not zero-padded: 3725 s shows as "1:2:5".
        _tmpLabel.text = $"{timeSpan.Hours}:{timeSpan.Minutes}:{timeSpan.Seconds}";
        Invoke("SaleTicker", 0.1f);
    }
}
