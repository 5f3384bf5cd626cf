/*
 * Makes a tappable fish that swims toward a cat's hook point, attaches to it, and starts a combat
 * with that cat. Tapping the fish then tells the cat to catch it.
 */
using DG.Tweening;
using Anima2D;
using UnityEngine;

public class Fish : AbstractButton
{
    [SerializeField] public string SurName;

    [SerializeField] SpriteMeshInstance _sprite;

    [SerializeField] Animator _animator;

    Transform _target;

    CatController _catFisherman;

    [SerializeField] int _swimTime = 10;

    public void Spawn(CatController catFisherman, Transform startPosition, int turn)
    {
        // The collider is off during the swim, so the fish cannot be pressed on the way.
        Collider.enabled = false;
        _catFisherman = catFisherman;
        catFisherman.IsBusy = true;
        _target = catFisherman.HookPoint;
        transform.position = startPosition.position;
        // A duration of 0 applies the scale at once. A negative turn mirrors the sprite.
        transform.DOScaleX(transform.localScale.x * turn, 0);
        SetRandomColor();
        // The fish stops turn units from the hook: with turn -1 and the hook at x 5, it stops at x
        // 4 after _swimTime seconds.
        transform.DOMoveX(_target.position.x + turn, _swimTime).SetEase(Ease.Linear).OnComplete(() => {
            transform.SetParent(_target);
            transform.DOLocalMove(Vector3.zero, .5f).OnComplete(() => {
                _animator.SetBool("Active", true);
                _catFisherman.SetColliderState(true);
                _catFisherman.SetCombat(this);
            });
        });
    }

    public void SetIdle() {
        Debug.Log("SET IDLE");
        _animator.SetBool("Idle", true);
        Collider.enabled = false;
    }

    private void SetRandomColor()
    {
        // Random.Range with ints excludes the upper bound: red 0–149, green 0–253, blue 0–199,
        // alpha fully opaque.
        _sprite.color = new Color32((byte)Random.Range(0, 150), (byte)Random.Range(0, 254), (byte)Random.Range(0, 200), (byte)255);
    }

    protected override void ButtonPressed()
    {
        _catFisherman.CatchFish();
        // While the collider is off, further presses don't reach this fish.
        Collider.enabled = false;
    }
}
