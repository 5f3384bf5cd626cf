/*
 * Fades a speech bubble and the sprite inside it in or out over 0.2 s with DOTween. HideBubble
 * deactivates the inner sprite once its fade completes or is killed.
 */
using DG.Tweening;
using UnityEngine;

public class BubbleController : MonoBehaviour
{
    [SerializeField] private tk2dSprite _bubbleSprite;
    [SerializeField] private tk2dSprite _bubbleThingSprite;

    public void ShowBubble(tk2dSprite bubbleThingSprite)
    {
        // Killing a pending hide fires its OnKill, which deactivates that sprite before it is
        // swapped and reactivated below.
        _bubbleSprite.DOKill();
        _bubbleThingSprite.DOKill();
        _bubbleThingSprite = bubbleThingSprite;
        _bubbleThingSprite.gameObject.SetActive(true);
        _bubbleSprite.SetAlpha(1, 0.2f);
        _bubbleThingSprite.SetAlpha(1, 0.2f);
    }

    public void HideBubble()
    {
        _bubbleSprite.DOKill();
        _bubbleThingSprite.DOKill();
        _bubbleSprite.SetAlpha(0, 0.2f);
        if (_bubbleThingSprite != null)
            _bubbleThingSprite.SetAlpha(0, 0.2f).OnComplete(() =>
            {
                _bubbleThingSprite.gameObject.SetActive(false);
            })
            .OnKill(()=> {
                _bubbleThingSprite.gameObject.SetActive(false);
            })
;
    }
}
