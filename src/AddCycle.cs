/*
 * Cheat button that ends the current game cycle with a chosen treasure and shows the cycle number
 * and the next treasure on its label. NewTreasure picks the first listed treasure not yet
 * collected. Once every listed treasure is collected, it rotates through a second list instead.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Zenject;

public class AddCycle : AbstractButton
{
	[Inject] private CheatsController _cheatsController;

	[Inject] private GameCycleController _gameCycleController;

	[SerializeField] private TextMeshPro _label;

	[SerializeField] private List<PopupNewTreasureTreasure> _treasure;

	[SerializeField] private List<PopupNewTreasureTreasure> _treasureAfterFinal;

	protected override void OnEnable()
	{
		base.OnEnable();
	}

	private void Start()
	{
		gameObject.SetActive(_cheatsController.CheatEnabled);
		UpdateLabel();
	}

	protected override void ButtonAction()
	{
		base.ButtonAction();

		_gameCycleController.GameCycleFinish(NewTreasure());
		// Refreshed after finishing so the label previews the treasure for the following cycle.
		UpdateLabel();
	}

	private void UpdateLabel()
	{
		_label.text = $"AddCycle: currentCycle:{_gameCycleController.CycleNumber}, nextTreasure:{NewTreasure()}";
	}

	private TreasureId NewTreasure()
	{
		var newTreasure = _treasure.Find(a => _gameCycleController.CollectedTreasures.All(x => x != a.Treasure));

		if (newTreasure == null)
			newTreasure = _treasureAfterFinal[_gameCycleController.CycleNumber % _treasureAfterFinal.Count];

		return newTreasure.Treasure;
	}
}
