/*
 * Shows and hides the barriers layer in response to the minigame's barriers-stage events, and
 * holds two flags shared by the BarrierController instances. On stage begin it activates the
 * layer, raises OnBarriersLayerEnable, then sets OnFirstTimeAfterEnableDestroyingComplete. On
 * stage end it clears that flag and hides the layer.
 */
using UnityEngine;

public class BarriersBaseLayerController : MonoBehaviour {

    public event System.Action OnBarriersLayerEnable = () => { };

    [SerializeField]
    private InOpenSeaMinigameController _inOpenSeaMinigameController;

    [SerializeField]
    private GameObject _barriersBaseLayer;

    /// <summary>
    /// It starts true so that the first barrier checked is allowed to appear.
    /// </summary>
    private bool _lastBarrierDestroyed = true;
    private bool _onFirstTimeAfterEnableDestroyingComplete;

    public bool LastBarrierDestroyed
    {
        get
        {
            return _lastBarrierDestroyed;
        }
        set
        {
            _lastBarrierDestroyed = value;
        }
    }

    public bool OnFirstTimeAfterEnableDestroyingComplete
    {
        get
        {
            return _onFirstTimeAfterEnableDestroyingComplete;
        }
        set
        {
            _onFirstTimeAfterEnableDestroyingComplete = value;
        }
    }

    private void OnEnable()
    {
        _inOpenSeaMinigameController.OnBarriersStageBegin += EnableBarriersLayer;
        _inOpenSeaMinigameController.OnBarriersStageComplete += DisableBarriersLayer;
    }

    private void OnDisable()
    {
        _inOpenSeaMinigameController.OnBarriersStageBegin -= EnableBarriersLayer;
        _inOpenSeaMinigameController.OnBarriersStageComplete -= DisableBarriersLayer;
    }

    private void EnableBarriersLayer()
    {
        _barriersBaseLayer.SetActive(true);
        // SetActive runs the child barriers' OnEnable synchronously, so they have subscribed and
        // seen the flag as false before this event makes them deactivate. The flag is set
        // afterwards so that only later enables take the show-or-hide path.
        OnBarriersLayerEnable();
        _onFirstTimeAfterEnableDestroyingComplete = true;
    }

    private void DisableBarriersLayer()
    {
        _onFirstTimeAfterEnableDestroyingComplete = false;
        _barriersBaseLayer.SetActive(false);
    }
}
