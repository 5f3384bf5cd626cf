/*
 * Ship treasure. It fires three cannons 0.1 s apart, each through its own DOTween sequence. It
 * then waits 3 s before calling back and turning the collider on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Zenject;

public class CabinetGrandpaShip : CabinetGrandpaAbstractTreasure
{
    [Inject] private readonly SoundManager _soundManager;

    [SerializeField] private float _cannonOffset;
    [SerializeField] private List<Transform> _cannons;
    [SerializeField] private List<ParticleSystem> _effect;
    [SerializeField] private List<tk2dSprite> _balls;

    protected override IEnumerator PlayAnimation(Action callback = null)
    {
        StopPulsing();
        SetColliderState(false);

        // Indices 0 to 2 pair each cannon with its effect and ball. All three lists need at least
        // three entries or the indexing throws.
        CannonShoot(_cannons[0], _effect[0], _balls[0]);
        yield return new WaitForSeconds(0.1f);
        CannonShoot(_cannons[1], _effect[1], _balls[1]);
        yield return new WaitForSeconds(0.1f);
        CannonShoot(_cannons[2], _effect[2], _balls[2]);

        yield return new WaitForSeconds(3);

        callback?.Invoke();
        SetColliderState(true);
    }

    private void CannonShoot(Transform cannon, ParticleSystem effect, tk2dSprite ball)
    {
        // Start positions are captured before tweening, so the ball and cannon can be put back
        // afterwards.
        var ballPos = ball.transform.localPosition;
        var cannonPos = cannon.localPosition;

        // The cannon recoils by _cannonOffset on X in 0.5 s and pauses 0.5 s. The callback then
        // plays the effect and sound and shows the ball. The joined tween moves the ball 2 units
        // left over 1 s starting at that same moment. Then the ball fades and hides, resets, and
        // the cannon returns in 0.5 s.
        DOTween.Sequence().Append(cannon.DOLocalMoveX(cannon.localPosition.x - _cannonOffset, 0.5f))
            .AppendInterval(0.5f)
            .AppendCallback(() =>
            {
                effect.Play();
                _soundManager.PlaySfx("s_grandpa_ship_boom");
                ball.gameObject.SetActive(true);
            })
            .Join(ball.transform.DOLocalMoveX(ball.transform.localPosition.x - 2, 1))
            .Append(TK2DExtensions.SetAlpha(ball, 0, 1)
            .OnComplete(() => ball.gameObject.SetActive(false)))
            .AppendCallback(() =>
            {
                // Position and alpha are restored while the ball is hidden, ready for the next
                // shot.
                ball.transform.localPosition = ballPos;
                TK2DExtensions.SetAlpha(ball, 1, 0);
            })
            .Append(cannon.DOLocalMove(cannonPos, 0.5f)).Play();
    }
}
