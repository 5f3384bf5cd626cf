/*
 * A tutorial item with empty show and hide that registers with TutorialController only while
 * enabled, so it counts toward the idle-timer check without showing anything.
 */
using UnityEngine;
using Zenject;

public class FakeTutorialItem : MonoBehaviour, ITutorialItem
{
    [Inject] private readonly TutorialController _tutorialController;
    
    public void ShowTutorial()
    {}

    public void HideTutorial()
    {}

    private void OnEnable()
    {
        // Duplicate registrations are ignored by the controller, so repeated enable cycles add
        // this item once.
        _tutorialController.RegisterTutorial(this);
    }

    private void OnDisable()
    {
        _tutorialController.UnregisterTutorial(this);
    }
}
