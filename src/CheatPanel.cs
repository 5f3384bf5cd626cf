/*
 * Draws an immediate-mode debug overlay in debug builds only. A sliding side panel has buttons
 * that open one of four top panels: settings, a log console, a level picker and a popup picker.
 * OnEnable restores saved toggles from PlayerPrefs, builds the level and popup lists from enum
 * names and subscribes to the debug log, so that OnGUI can redraw everything from fields each
 * frame. DOTween animates the panel origins while boolean flags choose which panels OnGUI fills.
 * The overlay also draws optional iPhone X corner masks, a banner placeholder, a smoothed FPS
 * counter and session timers.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Zenject;
using System.Collections;
using System.Linq;
using ArabicSupport;
using Localization;
using Localization.Data;
using UnityEngine;

public class CheatPanel : MonoBehaviour
    {
        // Services
        [Inject] private readonly IDebugService _debug;
        [Inject] private readonly ILocalizationController _localizationController;
        [Inject] private readonly ISystemDialogService _systemDialogService;
        [Inject] private readonly LevelChanger _levelChanger;
        [Inject] private readonly PopupManager _popupManager;
        [Inject] private readonly AppTimeCounterService _timeService;

        // Private
        private bool _isCheat;
        private bool _editorIAP;
        private bool _consoleActive;
        private bool _scenePanelActive;
        private bool _popupPanelActive;
        private bool _settingsPanelActive;
        /// <summary>
        /// The side panel starts shown; SwitchCheatPanel flips this flag only when its slide
        /// finishes.
        /// </summary>
        private bool _cheatPanelActive = true;
        /// <summary>
        /// Left edge of the side panel, which is _scrH / 4 wide. At 1920x1080 it starts at 1650, so
        /// the panel sits against the right edge, and it slides to 1920 when hidden.
        /// </summary>
        private int _cheatPanelOrigin = Screen.width - Screen.height / 4;
        /// <summary>
        /// Top edge of the shared top panel. At -_scrH / 2 the half-screen panel is fully above the
        /// screen, and at 0 it is fully shown; SwitchUpperPanel tweens it between the two.
        /// </summary>
        private int _upperPanelOrigin = -Screen.height / 2;
        /// <summary>
        /// Smoothed frame time kept by Update for the FPS readout.
        /// </summary>
        private float deltaTime;
        private int _uiIntent;
        private readonly List<Texture> _iphTextures = new List<Texture>();

        // Язык устройства
        private readonly LocalizationLanguagesDictionary _languagesDictionary = new LocalizationLanguagesDictionary();
        private List<string> _levels;
        private List<string> _popups;


        /// <summary>
        /// Screen size captured once, when the component is created.
        /// </summary>
        private int _scrH = Screen.height;
        private int _scrW = Screen.width;

        // Screen params
        public int BtnHeigth;
        public int FontSize;
        private bool _isIphoneX;
        private bool _isDrawBanner = true;

        private int _cornerSize;
        private int _earSizeY;

        /// <summary>
        /// Fifth slot of the side panel's button column, one BtnHeigth below "Open popup", placed
        /// and sized like the other buttons.
        /// </summary>
        public Rect CustomButtonPos => new Rect(_cheatPanelOrigin + BtnHeigth / 8, _scrH / 6 + BtnHeigth / 2 + BtnHeigth * 4, _scrH / 4 - BtnHeigth / 4, BtnHeigth - BtnHeigth / 8);

        /// <summary>
        /// Console text: the lines of _logList joined by newlines, rebuilt by GenerateLog.
        /// </summary>
        public string Log = string.Empty;
        /// <summary>
        /// Holds at most 20 lines; the startup header lines count toward that cap and scroll out.
        /// </summary>
        private List<string> _logList = new List<string>();

        private int _fps;

        private void OnEnable()
        {
            _isCheat = Debug.isDebugBuild;
            // In release builds nothing is initialised, and OnGUI and LogMessage check the same
            // flag and do nothing.
            if (!_isCheat) return;
            
            InitLogConsole();
            InitGameEnums();
            SetScreenParams();
            // A missing key reads as 0, so the first launch takes the default path, which writes
            // this key so that later launches restore the saved toggles.
            if (PlayerPrefs.GetInt("Cheat.IsNotFirstLauch") == 1)
            {
                LoadCheatConfig();
            }
            else
            {
                LoadDefaultConfig();
            }
        }

        private void InitGameEnums()
        {
            _levels = Enum.GetNames(typeof(LevelId)).ToList();
            _popups = Enum.GetNames(typeof(PopupId)).ToList();
        }

        private void InitLogConsole()
        {
            _logList.Add("TORRAVO Corporation");
            _logList.Add(_localizationController.GetText("Common.AppName") + " " + string.Format("v {0}({1})", Application.version, BuildVersionHolder.GetVersion()));
            _logList.Add("Device language: " + _languagesDictionary.GetLanguageCode());
            _logList.Add(string.Empty);
            // Paired with the removal in OnDisable; removing a handler that was never added, as in
            // release builds, does nothing.
            _debug.OnLog += LogMessage;
        }

        private void SetScreenParams()
        {
            // At a 1080 px height: BtnHeigth 127, FontSize 42, _cornerSize 118, _earSizeY 626.
            BtnHeigth = (int)(_scrH * 1.3f / 11);
            FontSize = (int)(_scrH * 0.039f);
            // Order matters: FillIphoneX uses index 0 as the corner image and index 1 as the
            // left-edge strip.
            _iphTextures.Add(Resources.Load<Texture2D>("iph1"));
            _iphTextures.Add(Resources.Load<Texture2D>("iph5"));
            _cornerSize = _scrH * 11 / 100;
            _earSizeY = _scrH * 58 / 100;
        }

        /// <summary>
        /// Each toggle is stored as 1 or 0, and a missing key reads as 0, which means off.
        /// </summary>
        private void LoadCheatConfig()
        {
            _isDrawBanner = PlayerPrefs.GetInt("Cheat.IsDrawBanner") == 1;
            _isIphoneX = PlayerPrefs.GetInt("Cheat.IsiPhoneX") == 1;
            _editorIAP = PlayerPrefs.GetInt("Cheat.IsInjectEditorStore") == 1;
        }

        /// <summary>
        /// The editor-store toggle keeps its field default, which is off.
        /// </summary>
        private void LoadDefaultConfig()
        {
            PlayerPrefs.SetInt("Cheat.IsNotFirstLauch", 1);
            _isDrawBanner = true;
            _isIphoneX = false;
        }

        private void OnDisable()
        {
            _debug.OnLog -= LogMessage;
        }

        private void LogMessage(string value)
        {
            if(_isCheat)
                GenerateLog(value);
        }

        /// <summary>
        /// Lines containing DEBUG_INAPP or DEBUG_ADS are dropped. The list is capped at 20 lines by
        /// removing the oldest, and Log is rebuilt with no trailing newline, so ["x", "y"] gives
        /// "x\ny". Indexing Count - 1 needs at least one line, which the header and the Clear
        /// button keep in place.
        /// </summary>
        private void GenerateLog(string value)
        {
            if(value.Contains("DEBUG_INAPP") || value.Contains("DEBUG_ADS"))
                return;
            _logList.Add(value);
            if (_logList.Count > 20)
            {
                _logList.RemoveAt(0);
            }
            Log = string.Empty;
            for (int i = 0; i < _logList.Count - 1; i++)
            {
                Log += _logList[i] + "\n";
            }
            Log += _logList[_logList.Count - 1];
        }
        
        private void Update()
        {
            // Exponential moving average that moves 10% toward the latest frame time. From 0.020
            // with a 0.010 s frame it becomes 0.019, shown as ceil(1 / 0.019) = 53 fps.
            deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
            float fps = 1.0f / deltaTime;
            _fps = (int) Mathf.Ceil(fps);
        }

        private void RefreshResolution()
        {

            SwitchCheatPanel(0f);
        }

        void OnGUI()
        {
            if (!_isCheat) return;

            // These are the skin's shared style objects, changed in place; setting them here each
            // frame undoes the font size FillConsole applies.
            var boxStyle = GUI.skin.GetStyle("Box");
            boxStyle.fontSize = 10;
            boxStyle.alignment = TextAnchor.LowerLeft;
            var btn = GUI.skin.GetStyle("Button");
            btn.fontSize = FontSize;

            var logStyle = GUI.skin.GetStyle("label");
            logStyle.fontSize = (int)(FontSize * 0.85f);
            logStyle.alignment = TextAnchor.MiddleLeft;
                      
            FillCheatPanel(boxStyle, logStyle, btn);

            if (_scenePanelActive)
                FillScenePanel(boxStyle, btn);

            if (_popupPanelActive)
                FillPopupPanel(boxStyle, btn);

            if (_settingsPanelActive)
                FillSettingsPanel(boxStyle, btn);

            // When no console, scene or popup panel is open, the newest log line is shown as a
            // strip along the top.
            if (_consoleActive)
                FillConsole(boxStyle, btn);
            else if(!_popupPanelActive && !_scenePanelActive)
                GUI.Box(new Rect(0, -5, _scrW, _scrH / 24), _logList[_logList.Count - 1], logStyle);

            // The FPS text is white while any top panel is open and black otherwise.
            GUI.Box(new Rect(_scrW - _scrW / 20, 0, _scrW / 8, _scrH / 24), string.Format("<color=#{0}>{1} fps</color>", ColorUtility.ToHtmlStringRGB(IsAnyPanelActive() ? Color.white : Color.black), _fps), logStyle);
            if (IsAnyPanelActive())
            {
                GUI.Box(new Rect(_scrW - _scrW / 7, _scrH * 2 / 24, _scrW / 4, _scrH / 24), "  Total:" + (int) _timeService.TotalSessionTimerMin + "." + (int) (_timeService.TotalSessionTimer % 60), logStyle);
                // Minutes and seconds are joined by a dot without padding, so a session of 125.4 s
                // reads "Session:2.5".
                GUI.Box(new Rect(_scrW - _scrW / 7, _scrH * 3 / 24, _scrW / 4, _scrH / 24), "Session:" + (int) _timeService.CurrentSessionTimer / 60 + "." + (int) _timeService.CurrentSessionTimer % 60, logStyle);
            }


            if (_isIphoneX)
                FillIphoneX(boxStyle);

            if (_isDrawBanner)
                FillBanner(boxStyle);
                
        }

        private bool IsAnyPanelActive() => _consoleActive || _scenePanelActive || _popupPanelActive || _settingsPanelActive;

        /// <summary>
        /// Negative widths and heights make each rect extend leftward or upward from the right or
        /// bottom edge, so the one corner texture is mirrored into all four corners.
        /// </summary>
        private void FillIphoneX(GUIStyle boxStyle)
        {
            GUI.DrawTexture(new Rect(0, 0, _cornerSize, _cornerSize), _iphTextures[0]);
            GUI.DrawTexture(new Rect(_scrW, 0, -_cornerSize, _cornerSize), _iphTextures[0]);
            GUI.DrawTexture(new Rect(0, _scrH, _cornerSize, -_cornerSize), _iphTextures[0]);
            GUI.DrawTexture(new Rect(_scrW, _scrH, -_cornerSize, -_cornerSize), _iphTextures[0]);

            // The left-edge strip is centred vertically: at 1080 px it is 626 tall and starts at y
            // = 227.
            GUI.DrawTexture(new Rect(0, (_scrH - _earSizeY) / 2, _cornerSize, _earSizeY), _iphTextures[1]);

            // The same bottom-centre bar is drawn five times at one rect. Because _scrH / 100 is
            // integer division, at 1080 px the bar sits at y = 1080 - 10 * 3.3777 ≈ 1046.2 and is
            // 11.88 tall.
            for (int i = 0; i <= 4; i++)
            {
                GUI.Box(new Rect(_scrW / 2 - _scrW / 8, _scrH - _scrH / 100 * 3.3777f, _scrW / 4, _scrH / 100f * 1.1f), string.Empty, boxStyle);
            }
        }

        private void FillBanner(GUIStyle boxStyle)
        {
            // The placeholder spans the middle half of the screen width. At 1080 px it starts at y
            // ≈ 892.1 and is 174 tall, or 135 with the iPhone X mask on, since _scrH / 100
            // truncates to 10.
            GUI.Box(new Rect(_scrW / 4, _scrH - _scrH / 100f * 17.4f, _scrW / 2, _scrH / 100 * (_isIphoneX ? 13.5f : 17.4f)), string.Empty, boxStyle);
        }

        private void FillConsole(GUIStyle boxStyle, GUIStyle btnStyle)
        {
            var consoleBox = GUI.skin.GetStyle("Box");
            boxStyle.fontSize = (int)(FontSize * 0.8f);
            boxStyle.alignment = TextAnchor.LowerLeft;

            // The height grows with _upperPanelOrigin, so the box bottom sits at _scrH / 2 + 2 *
            // origin. At 1080 px it stays above the screen until origin passes -270 and reaches y
            // = 540 when fully open. Only the third box draws the text.
            GUI.Box(new Rect(0, _upperPanelOrigin, Screen.width, Screen.height / 2 + _upperPanelOrigin), string.Empty, consoleBox);
            GUI.Box(new Rect(0, _upperPanelOrigin, Screen.width, Screen.height / 2 + _upperPanelOrigin), string.Empty, consoleBox);
            GUI.Box(new Rect(0, _upperPanelOrigin, Screen.width, Screen.height / 2 + _upperPanelOrigin), Log, consoleBox);
            if (GUI.Button(new Rect(_scrW / 2 - BtnHeigth, _upperPanelOrigin, BtnHeigth * 2, BtnHeigth), "Clear", btnStyle))
            {
                // Clearing the list and then logging an empty line leaves one entry, so Log and
                // the top strip still have a last line to read.
                _logList.Clear();
                GenerateLog(string.Empty);
            }
        }

        /// <summary>
        /// The side panel is _scrH / 4 wide and two thirds of the screen tall, starting at y =
        /// _scrH / 6. The toggle tab hangs off its left edge, _scrH / 12 wide and vertically
        /// centred, so it stays on screen when the panel slides out to _scrW.
        /// </summary>
        private void FillCheatPanel(GUIStyle boxStyle, GUIStyle logStyle, GUIStyle btnStyle)
        {
            int origin = _cheatPanelOrigin;
            int yOrigin = _scrH / 6;
            var consoleBox = GUI.skin.GetStyle("Box");
            consoleBox.fontSize = FontSize;
            GUI.Box(new Rect(origin, yOrigin, _scrH / 4, _scrH * 2 / 3), string.Empty, boxStyle);
            GUI.Box(new Rect(origin + _scrH / 24, yOrigin, _scrH / 4, BtnHeigth / 2), "Cheat panel", logStyle);
            if (GUI.Button(new Rect(origin - yOrigin / 2, _scrH / 2 - _scrH / 10, yOrigin / 2, _scrH / 5), _cheatPanelActive ? ">" : "<", btnStyle))
                SwitchCheatPanel(0.5f);

            // All four buttons work alike. If a button's panel is closed, all flags are cleared,
            // the panel slides in and its flag is set. If the panel is open, it slides out and
            // SetOffPanels clears the flag when the slide ends, so the panel keeps drawing until
            // it is hidden.
            if (GUI.Button(new Rect(origin + BtnHeigth / 8, yOrigin + BtnHeigth / 2, _scrH / 4 - BtnHeigth / 4, BtnHeigth - BtnHeigth / 8), "Settings", btnStyle))
            {
                if(!_settingsPanelActive)
                    SetOffPanels();
                SwitchUpperPanel(0.5f, !_settingsPanelActive);
                if (!_settingsPanelActive)
                    _settingsPanelActive = true;
            }
            // Rows step down by BtnHeigth from yOrigin + BtnHeigth / 2; each button is BtnHeigth *
            // 7 / 8 tall with a BtnHeigth / 8 inset.
            if (GUI.Button(new Rect(origin + BtnHeigth / 8, yOrigin + BtnHeigth / 2 + BtnHeigth, _scrH / 4 - BtnHeigth / 4, BtnHeigth - BtnHeigth / 8), "Console", btnStyle))
            {
                if (!_consoleActive)
                    SetOffPanels();
                SwitchUpperPanel(0.5f, !_consoleActive);
                if (!_consoleActive)
                    _consoleActive = true;
            }

            if (GUI.Button(new Rect(origin + BtnHeigth / 8, yOrigin + BtnHeigth / 2 + BtnHeigth * 2, _scrH / 4 - BtnHeigth / 4, BtnHeigth - BtnHeigth / 8), "Change\nlevel", btnStyle))
            {
                if (!_scenePanelActive)
                    SetOffPanels();
                SwitchUpperPanel(0.5f, !_scenePanelActive);
                if (!_scenePanelActive)
                    _scenePanelActive = true;
            }
            if (GUI.Button(new Rect(origin + BtnHeigth / 8, yOrigin + BtnHeigth / 2 + BtnHeigth * 3, _scrH / 4 - BtnHeigth / 4, BtnHeigth - BtnHeigth / 8), "Open\npopup", btnStyle))
            {
                if (!_popupPanelActive)
                    SetOffPanels();
                SwitchUpperPanel(0.5f, !_popupPanelActive);
                if (!_popupPanelActive)
                    _popupPanelActive = true;
            }
        }

        private void FillScenePanel(GUIStyle boxStyle, GUIStyle btnStyle)
        {
            GUI.Box(new Rect(0, _upperPanelOrigin, _scrW, _scrH / 2), " ", boxStyle);
            int column = 0, row = 0;
            // Names fill columns of four rows, each cell _scrW / 5 wide and _scrH / 8 tall, so
            // four rows fill the half-screen panel. For example, index 5 lands in column 2, row 1,
            // at x = W / 5 and y = origin + H / 8.
            for (var i = 0; i < _levels.Count; i++)
            {
                if(i % 4 == 0)
                {
                    column++;
                    row = 0;
                }
                if (GUI.Button(new Rect((column - 1) * Screen.width / 5, _upperPanelOrigin + row * Screen.height / 8, Screen.width / 5, Screen.height / 8), _levels[i], btnStyle))
                {
                    // The label is the enum name, parsed back to its LevelId; the coroutine then
                    // slides the panel after a short wait.
                    _levelChanger.StartLoadLevel((LevelId)Enum.Parse(typeof(LevelId), _levels[i]), true);
                    StartCoroutine(LoadLevel());
                }
                row++;
            }
        }

        private void FillSettingsPanel(GUIStyle boxStyle, GUIStyle btnStyle)
        {
            GUI.Box(new Rect(0, _upperPanelOrigin, _scrW, _scrH / 2), " ", boxStyle);


            // Deletes every PlayerPrefs key, including the cheat toggles and the first-launch
            // marker. The marker is written again on the next enable; the toggles are written
            // again when changed.
            if (GUI.Button(new Rect(0, _upperPanelOrigin + 0 * _scrH / 8, _scrW / 5, _scrH / 8), "Kill\nPlayerPrefs", btnStyle))
            {
                PlayerPrefs.DeleteAll();
            }

            if (GUI.Button(new Rect(0, _upperPanelOrigin + _scrH / 8, _scrW / 5, _scrH / 8),
                _editorIAP ? "Inject\nreal store" : "Inject\ncheat store", btnStyle))
                OnIapButtonClick();

            if (GUI.Button(new Rect(0, _upperPanelOrigin + 2 * _scrH / 8, _scrW / 5, _scrH / 8), _isDrawBanner ? "HideBanner" : "ShowBanner", btnStyle))
            {
                _isDrawBanner = !_isDrawBanner;
                PlayerPrefs.SetInt("Cheat.IsDrawBanner", _isDrawBanner ? 1 : 0);
            }

            if (GUI.Button(new Rect(0, _upperPanelOrigin + 3 * _scrH / 8, _scrW / 5, _scrH / 8), _isIphoneX ? "iPhoneX = ON" : "iPhoneX = OFF", btnStyle))
            {
                _isIphoneX = !_isIphoneX;
                PlayerPrefs.SetInt("Cheat.IsiPhoneX", _isIphoneX ? 1 : 0);
            }
        }

        /// <summary>
        /// Waits 0.1 s, then the end of a frame and a physics step, before sliding the panel over 1
        /// s. The scene panel is open when its button is pressed, so this normally closes it.
        /// </summary>
        private IEnumerator LoadLevel()
        {
            yield return new WaitForSeconds(0.1f);
            yield return new WaitForEndOfFrame();
            yield return new WaitForFixedUpdate();
            if (!_scenePanelActive)
                SetOffPanels();
            SwitchUpperPanel(1f, !_scenePanelActive);
        }

        private void FillPopupPanel(GUIStyle boxStyle, GUIStyle btnStyle)
        {
            GUI.Box(new Rect(0, _upperPanelOrigin, _scrW, _scrH / 2), " ", boxStyle);
            int column = 0, row = 0;
            for (var i = 0; i < _popups.Count; i++)
            {
                if (i % 4 == 0)
                {
                    column++;
                    row = 0;
                }
                if (GUI.Button(new Rect((column - 1) * Screen.width / 5, _upperPanelOrigin + row * Screen.height / 8, Screen.width / 5, Screen.height / 8), _popups[i], btnStyle))
                {
                    // Opens the chosen popup and slides the popup panel shut over 0.1 s.
                    _popupManager.ShowPopup((PopupId)Enum.Parse(typeof(PopupId), _popups[i]));
                    if (!_popupPanelActive) SetOffPanels();
                    SwitchUpperPanel(0.1f, !_popupPanelActive);
                }
                row++;
            }
        }

        private void OnIapButtonClick()
        {
            // The flipped value is stored before the field flips. The Russian dialog tells the
            // user to restart the app to apply the setting, and it also mentions free purchases
            // when the editor store is chosen.
            PlayerPrefs.SetInt("Cheat.IsInjectEditorStore", !_editorIAP ? 1 : 0);
            _editorIAP = !_editorIAP;
            var messageText = _editorIAP ? "Перезапустите приложение для применения настроек и совершайте бесплатные покупки" : "Перезапустите приложение для применения настроек";
            var titleText = _editorIAP ? "АКТИВИРОВАН EDITOR STORE" : "АКТИВИРОВАН РЕАЛЬНЫЙ МАГАЗИН";
            _systemDialogService.Show(new MobileSystemDialog(titleText, messageText, new List<MobileSystemDialogButton>
            {
                new MobileSystemDialogButton("OK")
            }));
        }

        private void SwitchCheatPanel(float delay)
        {
            // Slides to _scrW, off the right edge, when the panel is shown, or back to _scrW -
            // _scrH / 4 when it is hidden. The flag flips in OnComplete, so until the slide ends
            // it still names the state the panel is leaving.
            DOTween.To(() => _cheatPanelOrigin, v => _cheatPanelOrigin = v, _cheatPanelActive ? _scrW : _scrW - _scrH/4, delay).OnComplete(delegate { _cheatPanelActive = !_cheatPanelActive; });
        }

        /// <summary>
        /// The top-panel slide in progress; SwitchUpperPanel kills it before starting another.
        /// </summary>
        private Tween _upperPanelTween;

        private void SwitchUpperPanel(float delay, bool state)
        {
            // Opening always restarts from fully hidden; closing tweens from wherever the panel
            // currently is. The slide before is killed, so a close still running cannot turn off
            // the panel that opens next.
            _upperPanelOrigin = state ? -_scrH / 2 : _upperPanelOrigin;
            _upperPanelTween.Kill();
            // At 1080 px, opening tweens the origin from -540 to 0, and closing tweens it back to
            // -540 and then clears every panel flag.
            if (state)
                _upperPanelTween = DOTween.To(() => _upperPanelOrigin, v => _upperPanelOrigin = v, 0, delay);
            else
                _upperPanelTween = DOTween.To(() => _upperPanelOrigin, v => _upperPanelOrigin = v, -_scrH / 2, delay).OnComplete(SetOffPanels);
        }

        /// <summary>
        /// Clears every top-panel flag. It runs before a panel opens and at the end of a close
        /// slide, so OnGUI stops drawing a panel once it is hidden.
        /// </summary>
        private void SetOffPanels()
        {
            _popupPanelActive = false;
            _scenePanelActive = false;
            _consoleActive = false;
            _settingsPanelActive = false;
        }
    }
