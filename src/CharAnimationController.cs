/*
 * Mirrors ShipCharacter's balance offset onto the animator: a nonzero side turns Storm on and
 * passes the side as StormParam, and zero turns Storm off.
 */
using UnityEngine;

public class CharAnimationController : MonoBehaviour {

    [SerializeField]
    private ShipCharacter _shipCharacter;

    [SerializeField]
    private Animator _animator;

    private void OnEnable()
    {
        _shipCharacter.ShipBalanceOffset += BalanceOffset;        
    }

    private void OnDisable()
    {
        _shipCharacter.ShipBalanceOffset -= BalanceOffset;     
    }

    private void BalanceOffset(int offsetSide)
    {
        if (offsetSide != 0)
        {
            _animator.SetBool("Storm", true);
            // The int side is passed as a float, so -1 gives StormParam -1.0; with zero,
            // StormParam keeps its last value.
            _animator.SetFloat("StormParam", offsetSide);      
        }
        else
        {
            _animator.SetBool("Storm", false);
        }
    }
}
