/*
 * A pooled burger that the player taps, with the tap forwarded to the minigame controller.
 * MoveToBasket flies it along the table's path into a free basket slot, then tells the minigame to
 * count it and prepare the next burger, and plays a praise voice. Release returns it to its pool.
 * BurgerTable and MyPool must be set before either call, as BurgerSpawner does.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Zenject;

public class BurgerController : AbstractButton
{
    [Inject] private readonly SoundManager _soundManager;
    [Inject] private readonly VoiceController _voiceController;
    [SerializeField] private ChasingAwaySeagullsMinigameController _chasingAwaySeagullsMinigameController;
    [SerializeField] private float _burgerFlySpeed;

    private BurgerTable _burgerTable;
    private bool _grabedBySeagull;
    private GenericPool<BurgerController> _myPool;
    private string _previousGoodVoice = string.Empty;

    public BurgerTable BurgerTable
    {
        set { _burgerTable = value; }
    }

    public bool GrabedBySeagull
    {
        get { return _grabedBySeagull; }
        set { _grabedBySeagull = value; }
    }

    public GenericPool<BurgerController> MyPool
    {
        set { _myPool = value; }
    }

    protected override void ButtonAction()
    {
        base.ButtonAction();
        _chasingAwaySeagullsMinigameController.TapBurger();
    }

    public void MoveToBasket()
    {
        var pathPoints = _burgerTable.MoveToBasketPath;
        var path = pathPoints.Select(obj => obj.position).ToArray();
        // Every point is moved to the depth of the last one, the basket slot. The burger is then
        // placed at that depth so the path starts on the same plane.
        for (var i = 0; i < path.Length; i++) path[i].z = path.Last().z;
        transform.position = new Vector3(transform.position.x, transform.position.y, path[0].z);
        _chasingAwaySeagullsMinigameController.SetMotherNotFright();

        transform.DOPath(path, _burgerFlySpeed, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.Linear)
            .SetSpeedBased()
            .OnComplete(() =>
            {
                // Parenting to the slot marks it as occupied for the next GetFreePivot call.
                transform.SetParent(pathPoints.Last());
                _chasingAwaySeagullsMinigameController.BurgerAddedToBasket();
                _chasingAwaySeagullsMinigameController.PrepeareNewBurgerWithDelay();
                // The previous line is removed before picking at random from the rest, so the same
                // praise never plays twice in a row.
                _previousGoodVoice = new List<string>
                {
                    "v_cookingBurger_good1",
                    "v_cookingBurger_good2",
                    "v_cookingBurger_half",
                    "v_advPrepare_good1",
                    "v_advPrepare_good2",
                    "v_advPrepare_good3",
                    "v_advPrepare_good4",
                    "v_advPrepare_good5",
                    "v_advPrepare_good6"
                }.FindAll(obj => obj != _previousGoodVoice).GetRandomItem();
                _voiceController.PlayVoice(_previousGoodVoice, 12);
                _soundManager.PlaySfx("s_tapGood2");
            });
    }

    public void Release()
    {
        // The flag is cleared before pooling so a reused burger can be grabbed by a seagull again.
        _grabedBySeagull = false;
        _myPool.ReleaseObject(this);
    }
}
