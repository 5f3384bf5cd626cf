/*
 * Runs at startup. It caps the frame rate at 60, starts the in-app store connection and runs the
 * logo sequence. When the logo controller raises OnEnd, it loads the level chosen in the
 * inspector, passing whether a screen logo should show.
 */
using UnityEngine;
using Store;
using Zenject;
using Logo.DefaultScreens;

namespace Logo
{
    public class LogoLoadMainMenu : MonoBehaviour
    {
        [Inject] private LevelChanger _levelChanger;
        [Inject] private IInAppManager _inappManager;
        [Inject] private IDebugService _debug;
        [SerializeField] private LogoController _logoController;
        [SerializeField] private LevelId _levelId;

        [SerializeField] private bool _withScreenLogo;

        private void Awake()
        {
            Application.targetFrameRate = 60;
            _debug.Log("InAppConnection", Color.blue);
            _inappManager.Connection();
            _logoController.StartLogoCycle();
            _logoController.OnEnd += LoadMainMenu;
        }

        private void LoadMainMenu()
        {
            // Unsubscribing first means a repeated OnEnd cannot start a second level load.
            _logoController.OnEnd -= LoadMainMenu;
            _levelChanger.StartLoadLevel(_levelId, _withScreenLogo);
        }
    }
}
