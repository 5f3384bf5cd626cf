/*
 * A tappable coin in the diving minigame that passes taps to the diver, holds the tutorial hand
 * while enabled, and opens its two stones once the diver reaches it. A tap asks the diver to swim
 * here. If the diver accepts, it calls GoodTap, and on arrival it raises OnCompleteSwim, which
 * every coin hears.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using Zenject;

public class CoinController : AbstractButton
{
    [Inject] private DivingCoinsMinigameController _gameController;
    [Inject] private VoiceController _voiceController;
    [SerializeField] private DiverKorzhikController _diverKorzhikController;
    [SerializeField] private Transform _stoneTop;
    [SerializeField] private Transform _stoneBottom;
    [SerializeField] private Vector3 _topStoneTargetOffset;
    [SerializeField] private Vector3 _bottomStoneTargetOffset;
    [SerializeField] private float _stonesMovingTime;
    [SerializeField] private Transform _tutorialPoint;
    [SerializeField] private string _customVoice;
    private string _lastGoodSound;
    
    protected override void OnEnable()
    {
        base.OnEnable();
        // Earlier trigger entries or accepted taps turn the collider off, so each enable turns it
        // back on.
        Collider.enabled = true;
        _diverKorzhikController.OnCompleteSwim += MoveStones;
        // Each enable moves the hand here, so the coin enabled last holds it.
        _gameController.RegisterChunkForTutorial(_tutorialPoint);
    }
    protected override void OnDisable()
    {
        _diverKorzhikController.OnCompleteSwim -= MoveStones;
        _gameController.UnregisterChunkForTutorial(_tutorialPoint);
        base.OnDisable();
    }

    /// <summary>
    /// Anything entering the trigger registers the minigame tutorial and takes the hand off this
    /// coin. Turning the collider off limits this to once per enable.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        _gameController.RegisterTutorial();
        _gameController.UnregisterChunkForTutorial(_tutorialPoint);
        Collider.enabled = false;
    }

    protected override void ButtonAction()
    {
        _gameController.UnregisterChunkForTutorial(_tutorialPoint);
        _gameController.UnregisterTutorial();
        // The diver ignores this unless it is at its home position, so taps during a swim do
        // nothing.
        _diverKorzhikController.MoveStart(this);
    }

    protected override void ButtonPressed()
    {
        _gameController.UnregisterChunkForTutorial(_tutorialPoint);
        _gameController.UnregisterTutorial();
        _diverKorzhikController.MoveStart(this);
    }

    public void GoodTap()
    {
        // Blocks further taps once the diver has accepted this coin.
        Collider.enabled = false;
       
        _gameController.GoodTapVoice(_customVoice);
    }

    private void MoveStones(CoinController coin)
    {
        // OnCompleteSwim reaches every enabled coin, so only the coin the diver swam to moves its
        // stones.
        if (coin == this)
        {
            // Targets come from the current position, so a stone at (2, 1, 0) with offset (1,
            // -0.5, 0) ends at (3, 0.5, 0) after _stonesMovingTime seconds.
            _stoneTop.DOMoveX(_stoneTop.position.x + _topStoneTargetOffset.x, _stonesMovingTime);
            _stoneTop.DOMoveY(_stoneTop.position.y + _topStoneTargetOffset.y, _stonesMovingTime);
            _stoneTop.DOMoveZ(_stoneTop.position.z + _topStoneTargetOffset.z, _stonesMovingTime);
            
            _stoneBottom.DOMoveX(_stoneBottom.position.x + _bottomStoneTargetOffset.x, _stonesMovingTime);
            _stoneBottom.DOMoveY(_stoneBottom.position.y + _bottomStoneTargetOffset.y, _stonesMovingTime);
            _stoneBottom.DOMoveZ(_stoneBottom.position.z + _bottomStoneTargetOffset.z, _stonesMovingTime);
        }
    }
}
