/*
 * Moves the main camera through a list of path points with DOTween, then zooms the tk2d camera so
 * the frame matches a paired left-edge marker. Each MoveCamera call handles the point at
 * _camPathPointCounter. Point 0 plays a voice and calls EndStep right after the move, then zooms.
 * Point 2 zooms first and then plays a voice and calls EndStep. Every other point zooms, then
 * calls EndStep from the voice's end callback. The counter is advanced inside tween callbacks, so
 * a call made before those run reuses the same index.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Zenject;

public class CamController : MonoBehaviour
{
    [Inject] private VoiceController _voiceController;

    [SerializeField] private StepChainController _stepChainController;
    [SerializeField] private List<Transform> _mainCamPath;
    [SerializeField] private List<Transform> _leftFrameEdges;
    [SerializeField] private List<string> _soundsBetweenMoveCam;
    [SerializeField] private List<string> _voiceBeforeChooseFriend;
    [SerializeField] private tk2dCamera _tk2dCamera;
    [SerializeField] private float _moveCamTime;
    [SerializeField] private float _zoomCamTime;
    [SerializeField] private float _delayBeforeZoom;
    
    private float _currentZoomFactor;
    private float _nativeCamWidth;
    private int _camPathPointCounter;
    private bool _cameraMove = true;

    public bool CameraMove
    {
        get
        {
            return _cameraMove;
        }

    }

    private void Awake()
    {
        _nativeCamWidth = _tk2dCamera.ScreenExtents.size.x;
    }
    private void Start()
    {
        _tk2dCamera.ZoomFactor = 0.9f;
        // Measured again after ZoomFactor is set to 0.9; MoveCamera uses this width as its
        // reference for every zoom.
        _nativeCamWidth = _tk2dCamera.ScreenExtents.size.x;
        // Replaces entry 0, the sound played on reaching point 0, with a random pick from
        // _voiceBeforeChooseFriend.
        _soundsBetweenMoveCam[0] = _voiceBeforeChooseFriend.GetRandomItem();
    }
    public void MoveCamera()
    {
        if (_camPathPointCounter < _mainCamPath.Count)
        {
            Camera.main.transform.DOKill();
            // Fits twice the distance from the edge marker to the path point into the reference
            // width. For example, a width of 20, point x 6 and edge x 1 give 20 / 10 = 2.
            _currentZoomFactor = _nativeCamWidth / ((_mainCamPath[_camPathPointCounter].position.x - _leftFrameEdges[_camPathPointCounter].position.x) * 2f);
            
            Vector3 endPos = _mainCamPath[_camPathPointCounter].position;
            endPos.z = Camera.main.transform.position.z;
            Camera.main.transform.DOMove(endPos, _moveCamTime).SetUpdate(UpdateType.Late).SetEase(Ease.InOutSine).OnComplete(() =>
            {
                _cameraMove = false;
                if (_camPathPointCounter == 0 || _camPathPointCounter == 2)
                {
                    if (_camPathPointCounter == 0)
                    {
                        _voiceController.PlayVoice(_soundsBetweenMoveCam[_camPathPointCounter], 12);
                        _stepChainController.EndStep();
                    }
                 
                    // Incremented before the zoom starts, so when point 2 finishes zooming the
                    // check below sees 3 and plays entry 2.
                    _camPathPointCounter++;
                    DOTween.To(x => {
                        _tk2dCamera.ZoomFactor = x;
                    }, _tk2dCamera.ZoomFactor , _currentZoomFactor, _zoomCamTime).SetEase(Ease.InOutSine)
                        .OnComplete(() =>
                    {
                        if (_camPathPointCounter == 3)
                        {
                            _voiceController.PlayVoice(_soundsBetweenMoveCam[_camPathPointCounter - 1], 51);
                            _stepChainController.EndStep();
                        }
                    });
                }
                else
                {
                    DOTween.To(x =>
                    {
                        _tk2dCamera.ZoomFactor = x;
                    },  _tk2dCamera.ZoomFactor , _currentZoomFactor, _zoomCamTime).SetEase(Ease.InOutSine).OnComplete(() =>
                    {
                        _voiceController.PlayVoice(_soundsBetweenMoveCam[_camPathPointCounter], 50, _stepChainController.EndStep);
                        // Incremented after the zoom here, so these points play the sound whose
                        // index matches their own.
                        _camPathPointCounter++;
                    });
                }
            });
        }
    }
}
