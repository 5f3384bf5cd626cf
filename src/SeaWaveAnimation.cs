/*
 * Cross-fades two sprite layers forever. The first layer starts transparent, then a one-second
 * sine-eased tween raises its alpha to 1 while the second layer's falls to 0, and then reverses.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SeaWaveAnimation : MonoBehaviour
{
	[SerializeField] private List<tk2dBaseSprite> _firstLayer;

	[SerializeField] private List<tk2dBaseSprite> _secondLayer;

	private void Start()
	{
		_firstLayer.ForEach(a => a.SetAlpha(0, 0));
		
		DOTween.To(x =>
			{
				_firstLayer.ForEach(a => a.SetAlpha(x, 0));
				_secondLayer.ForEach(a => a.SetAlpha(1-x, 0));
			}
                  , 0
                  , 1
                  , 1).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
	}
}
