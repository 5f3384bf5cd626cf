/*
 * Winning a minigame ducks the music and plays the win sound. When the delayed end runs, this
 * game's id is moved from the cycle's pending minigames to its finished ones, and the win popup
 * opens, leading back to the main minigames screen.
 */
using UnityEngine;
using Zenject;

public class BaseMinigameController : BaseGameController
{
    [Inject]
    protected GameCycleController _gameCycleController;

    [Inject]
    protected LevelChanger _levelChanger;

    [Inject]
    protected PopupManager _popupManager;

    [SerializeField]
    private LevelId _miniGameId;

    public override void WinGame()
    {
        base.WinGame();
        soundManager.ChangeSoundVolume(SoundKeyType.tag, "music", 0.1f, 0.1f);
        soundManager.PlaySfx("s_popupWin_show", string.Empty, null, false, false);
    }

    protected override void EndGameDelayed()
    {
        base.EndGameDelayed();
        _gameCycleController.CurrentCycleData.Minigames.Remove(_miniGameId);
        _gameCycleController.CurrentCycleData.FinishedMinigames.Add(_miniGameId);
        _popupManager.ShowPopup(PopupId.PopupWin, null, LevelId.MainMiniGames);
    }
}
