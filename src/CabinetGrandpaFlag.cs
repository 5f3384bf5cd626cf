/*
 * Flag treasure. It plays its sound, then toggles the two flag objects six times, 0.1 s apart,
 * before calling back.
 */
using System;
using System.Collections;
using UnityEngine;
using Zenject;

public class CabinetGrandpaFlag : CabinetGrandpaAbstractTreasure
{
    [Inject] private readonly SoundManager _soundManager;

    [SerializeField] private GameObject _flag1;
    [SerializeField] private GameObject _flag2;

    protected override IEnumerator PlayAnimation(Action callback = null)
    {
        StopPulsing();
        SetColliderState(false);

        _soundManager.PlaySfx("s_grandpa_flag");

        for (int i = 0; i < 6; i++)
        {
            // _flag2 takes _flag1's old state before _flag1 flips. If _flag1 starts on and _flag2
            // off, exactly one shows at each step. After six steps, _flag1 is back on.
            _flag2.SetActive(_flag1.activeSelf);
            _flag1.SetActive(!_flag1.activeSelf);

            yield return new WaitForSeconds(0.1f);
        }

        callback?.Invoke();

        SetColliderState(true);
    }
}
