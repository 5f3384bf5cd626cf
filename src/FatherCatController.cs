/*
 * Plays the father-overboard sequence. When the father-falls stage begins, it copies the fly
 * points into a path and, after a delay, tweens the character along it with swim and fly
 * animation. At the end it registers the tutorial, shows a bubble with the rescue-ring sprite and
 * enables both colliders. Tapping the father hides the bubble, disables the colliders and raises
 * OnRescueBegin. The RescueRingController's own OnRescueBegin triggers FatherGoBack, which
 * reverses the shared path in place, fades the character out, jumps it back and fades it in. It
 * then raises OnFatherBack, and raises OnRescueComplete after the closing voice line.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Anima2D;
using Zenject;

public class FatherCatController : AbstractButton, ITutorialItem {

    [Inject]
    private TutorialController _tutorialController;

    [Inject]
    private VoiceController _voiceController;

    [SerializeField]
    private List<SpriteMeshInstance> _fatherSprite; 

    [SerializeField]
    private List<SpriteRenderer> _fatherSpriteRenderer;

    [SerializeField]
    private InOpenSeaMinigameController _inOpenSeaMinigameController;

    [SerializeField]
    private RescueRingController _rescueRingController;

    [SerializeField]
    private BubbleController _bubbleController;

    [SerializeField]
    private tk2dSprite _rescueRingSprite;

    [SerializeField]
    private Transform[] _fathersFlyPoints;

    [SerializeField]
    private Transform _tutorHand;

    [SerializeField]
    private Animator _fatherAnimator;

    [SerializeField]
    private tk2dSprite _fathersWave;

    [SerializeField]
    private float _delayBeforeFatherFall;

    public event System.Action<float> OnFallBegin;

    public event System.Action<float> OnRescueComplete;

    public event System.Action OnRescueBegin;

    public event System.Action OnFatherBack;

    /// <summary>
    /// The array always has five slots. FatherFallsOut writes one per fly point, so more than five
    /// points throws IndexOutOfRangeException, and with fewer the later slots keep their earlier
    /// values.
    /// </summary>
    private Vector3[] _fathersFlyPath = new Vector3[5];

    protected override void Awake()
    {
        base.Awake();
        // Every child SpriteMeshInstance and SpriteRenderer is appended to the serialized lists,
        // including any entries already set in the inspector; ShowChar and HideChar fade whatever
        // the lists hold.
        foreach(SpriteMeshInstance sprite in GetComponentsInChildren<SpriteMeshInstance>())
        {
            _fatherSprite.Add(sprite);
        }

        foreach(SpriteRenderer spriteRender in GetComponentsInChildren<SpriteRenderer>())
        {
            _fatherSpriteRenderer.Add(spriteRender);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        _rescueRingController.OnRescueBegin += FatherGoBack;
        _inOpenSeaMinigameController.OnFatherFallsStageBegin += FatherFallsOut;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        _rescueRingController.OnRescueBegin -= FatherGoBack;
        _inOpenSeaMinigameController.OnFatherFallsStageBegin -= FatherFallsOut;
    }

    private void FatherFallsOut()
    {
        // Positions are read in world space each time a fall begins, which also undoes the
        // reversal made by a previous FatherGoBack.
        for (int i = 0; i < _fathersFlyPoints.Length; i++)
        {
            _fathersFlyPath[i] = _fathersFlyPoints[i].position;
        }

        // With SetSpeedBased, 5 is a speed in units per second, not a duration; OnStart runs once
        // _delayBeforeFatherFall has passed.
        transform.DOPath(_fathersFlyPath, 5f, PathType.CatmullRom, PathMode.Full3D).SetSpeedBased().SetDelay(_delayBeforeFatherFall).OnStart(() => 
           {
                _voiceController.PlayVoice("v_shipSwim_papaDrown_start", 12);
                _fatherAnimator.SetBool("SwimFather", true);
                _fatherAnimator.SetFloat("StormParam", 1f);
                _fatherAnimator.SetTrigger("FlyFather");
                // OnFallBegin has no default handler, so it needs a subscriber by this point.
                OnFallBegin(0.1f);
                _fathersWave.SetAlpha(1f, 0.2f);
           }).OnComplete(() =>
          {
                _fatherAnimator.SetFloat("StormParam", 0);
                _tutorHand.SetX(_rescueRingController.transform.position.x);
                _tutorHand.SetY(_rescueRingController.transform.position.y);       
                RegisterTutorial();       
                _soundManager.PlaySfx("s_shipSwim_papaDrown");
                _bubbleController.ShowBubble(_rescueRingSprite);
                // The colliders are enabled only once the father reaches the end of the path, so
                // the rescue cannot start early.
                transform.GetComponent<Collider>().enabled = true;
                _rescueRingController.GetComponent<Collider>().enabled = true;
          });      
        
    }

    private void FatherGoBack()
    {
        // Reversing in place makes the path run from the last fly point back to the first.
        System.Array.Reverse(_fathersFlyPath);
        _fatherAnimator.SetBool("SwimFather", false);
        HideChar();
        _soundManager.PlaySfx("s_shipSwim_papaSave");

        // This is not speed-based, so 0.01 is a duration and the move is almost a jump. The 0.6 s
        // delay starts it after HideChar's 0.5 s fade, while the father is invisible.
        transform.DOPath(_fathersFlyPath, 0.01f, PathType.Linear, PathMode.Full3D).SetDelay(0.6f).OnStart(() => 
        {
            UnregisterTutorial();
            _fathersWave.SetAlpha(0f, 0.5f);
        }).OnComplete(() =>
        {
            OnFatherBack();
            ShowChar();  
            // OnRescueComplete is raised only from the voice-end callback.
            _voiceController.PlayVoice("v_shipSwim_papaDrown_end", 50, 
                () => 
            {
                OnRescueComplete(1f);
            });
        });
    }

    protected override void ButtonAction()
    {
        _bubbleController.HideBubble();
        // Both colliders are disabled so that only one rescue can begin per fall.
        gameObject.GetComponent<Collider>().enabled = false;
        _rescueRingController.GetComponent<Collider>().enabled = false;
        OnRescueBegin();
    }

    protected override void ButtonPressed()
    {
        _bubbleController.HideBubble();
        gameObject.GetComponent<Collider>().enabled = false;
        _rescueRingController.GetComponent<Collider>().enabled = false;
        OnRescueBegin();
    }

    private void ShowChar()
    {
        // The skinned mesh material and every listed sprite fade from alpha 0 to 1 over 0.5 s;
        // each tween rebuilds newColor from white and sets the new alpha.
        Color newColor = new Color(1, 1, 1, 1);
        GetComponentInChildren<SkinnedMeshCombiner>().cachedSkinnedRenderer.material.DOColor(newColor, 0.5f);
        DOTween.To(x =>
            {
                newColor = Color.white;
                newColor.a = x;
                _fatherSprite.ForEach((SpriteMeshInstance a) =>
                {
                    a.color = newColor;
                });
            }, 0, 1, 0.5f);
        DOTween.To(x =>
            {
                newColor = Color.white;
                newColor.a = x;
                _fatherSpriteRenderer.ForEach((SpriteRenderer a) =>
                {
                    a.color = newColor;
                });
            }, 0, 1, 0.5f);
    }

    private void HideChar()
    {
        // This mirrors ShowChar with alpha going from 1 to 0.
        Color newColor = new Color(1, 1, 1, 0);
        GetComponentInChildren<SkinnedMeshCombiner>().cachedSkinnedRenderer.material.DOColor(newColor, 0.5f);
        DOTween.To(x =>
            {
                newColor = Color.white;
                newColor.a = x;
                _fatherSprite.ForEach((SpriteMeshInstance a) =>
                    {
                        a.color = newColor;
                    });
            }, 1, 0, 0.5f);
        DOTween.To(x =>
            {
                newColor = Color.white;
                newColor.a = x;
                _fatherSpriteRenderer.ForEach((SpriteRenderer a) =>
                    {
                        a.color = newColor;
                    });
            }, 1, 0, 0.5f);
    }

    private void RegisterTutorial()
    {
        _tutorialController.RegisterTutorial(this);
    }

    private void UnregisterTutorial()
    {
        _tutorialController.UnregisterTutorial(this);
    }

    public void ShowTutorial()
    {
        if(!_tutorialController.TutorActive)
        {
            return;
        }

        // The tutorial loop repeats 7 s after the voice ends, or after 3 s if it did not start.
        bool playing = _voiceController.PlayVoice("v_t_shipSwim_papaDrown", 5, () => 
        {
            Invoke("ShowTutorial", 7);
        });

        if(!playing)
        {
            Invoke("ShowTutorial", 3);
        }

        _tutorHand.gameObject.SetActive(true);

    }

    public void HideTutorial()
    {
        _tutorHand.gameObject.SetActive(false);
        CancelInvoke();
    }

}
