/*
 * Startup screen: caps the frame rate, opens the store connection, then loads the main menu two
 * seconds after a consent answer is known, asking for one first if none is recorded.
 */
using UnityEngine;
using Zenject;

public class LogoLoadMainMenu : MonoBehaviour
{
    [Inject]
    private readonly IDebugService _debugService;
    [Inject] private LevelChanger _levelChanger;
    [Inject] private Store.IInAppManager _inappManager;
    [Inject] private Advertisment.IAskForConsent _askForConsent;
    private void Start()
    {
        Application.targetFrameRate = 60;
        _inappManager.Connection();
        CheckConsent();
    }
    
    private void CheckConsent()
    {
        if (_askForConsent.ConsentExists)
        {
            // Invoke finds the method by its string name, so this must match LoadMainMenu exactly.
            Invoke("LoadMainMenu", 2f);
            return;
        }

        _askForConsent.OnConsentAnswer += ConsentAnswerHandler;
        _askForConsent.Ask();
        
        _debugService.Log("ASK");
    }

    private void ConsentAnswerHandler(bool result)
    {
        // Unsubscribing first means a repeated answer event cannot schedule a second load.
        _askForConsent.OnConsentAnswer -= ConsentAnswerHandler;
        Invoke("LoadMainMenu", 2f);
    }

    private void LoadMainMenu()
    {
        _levelChanger.StartLoadLevel(LevelId.MainMenu, false);
    }
}
