/// <summary>
/// Contract for items that can show and hide a tutorial.
/// </summary>
public interface ITutorialItem
    {
        void ShowTutorial();
        void HideTutorial();
    }
