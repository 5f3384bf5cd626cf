/*
 * Pulses every 8.2 seconds: six 0.2-second yoyo scale loops take 1.2 s as three grow-shrink pairs,
 * then it stays idle until the next pulse.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class PulsingFullverButton : MonoBehaviour
{
	[SerializeField] private float _targetScale = 1.1f;

	private void Start()
	{
		StartCoroutine(Pulsing());
	}

	private IEnumerator Pulsing()
	{
		while (true)
		{
			transform.DOScale(_targetScale, .2f).SetLoops(6, LoopType.Yoyo);
			yield return new WaitForSeconds(8.2f);
		}
	}
}
