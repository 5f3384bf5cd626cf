/*
 * Raises the ship flag: plays the flag sound, tweens the flag's world Y to the target point's Y
 * over 1 s, and raises OnFlagIsRaised when the tween completes.
 */
using DG.Tweening;
using UnityEngine;
using Zenject;

public class ShipFlagController : MonoBehaviour
{
    [Inject] private VoiceController _voiceController;
    [Inject] private SoundManager _soundManager;
    [SerializeField] private Transform _shipFlag;
    [SerializeField] private Transform _flagTargetPoint;
    
    public event System.Action OnFlagIsRaised;

    public void FlagRaise()
    {
        _soundManager.PlaySfx("s_advPrepare_liftFlag");
        _shipFlag.DOMoveY(_flagTargetPoint.position.y, 1f).OnComplete(() =>
        {
            OnFlagIsRaised();
        });
    }
}
