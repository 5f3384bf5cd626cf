/*
 * Tracks progress through repeating game cycles: the cycle number, collected treasures and when
 * each friend character was last used. The cycle number has its own int pref, while treasures, the
 * just-got-treasure flag and character timing are stored together as this object's JSON in another
 * pref, rewritten by SaveTreasures. Initialize must run first: it loads that state, adds missing
 * friend entries and subscribes to level loads. Each cycle's minigame lineup is built from its
 * number on demand, and GameCycleFinish records the treasure and moves to the next cycle.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using System;
using System.Linq;
using Analytics;
using Feedback;
using System.Globalization;

/// <summary>
/// Per-friend usage record; JsonUtility does not serialize DateTime, so _usedTimeString carries the
/// time across saves.
/// </summary>
[System.Serializable]
public class CharacterInfo {
    public FriendCharactersId _id;
    public DateTime _usedTime;
    public string _usedTimeString;
    public bool _selected;

    /// <summary>
    /// Restores _usedTime from the saved string when there is one; otherwise fills the string from
    /// the current _usedTime so the next save keeps it. The invariant culture is used both ways so
    /// parsing matches writing.
    /// </summary>
    public void Init() {
        if (!string.IsNullOrEmpty(_usedTimeString)) {
            _usedTime = DateTime.Parse(_usedTimeString, CultureInfo.InvariantCulture);
        }
        else {
            _usedTimeString = _usedTime.ToString(CultureInfo.InvariantCulture);
        }
    }
}

[System.Serializable]
public class GameCycleController : IInitializable, System.IDisposable {
    [Inject]
    private LevelChanger _levelChanger;

    [Inject]
    private ITimeService _timeService;

	[Inject]
	private readonly IAnalyticsService _analyticsService;

	[Inject]
	private readonly AppTimeCounterService _appTimeCounter;

    public bool IsEnableAll;

    private const string CYClE_NUMBER_PREFS = "cycleNumber";
    private const string COLLECTED_TREASURE_PREFS = "collectedTreasure";

    private int _cycleNumber;
    private float _analitycsTime;

    [SerializeField]
    private List<TreasureId> _collectedTreasures;

    [SerializeField]
    private bool _justGotTreasure;

    public int CycleNumber {
        get {
            return _cycleNumber;
        }
    }

    public List<TreasureId> CollectedTreasures {
        get {
            return _collectedTreasures;
        }
    }

    public bool JustGotTreasure {
        get {
            return _justGotTreasure;
        }
        // Setting the flag saves the whole persisted state at once.
        set {
            _justGotTreasure = value;
            SaveTreasures();
        }
    }

    private readonly List<GameCycleData> _definedCycles = new List<GameCycleData>();

    private GameCycleData _currentCycleData;

    /// <summary>
    /// Built lazily from the cycle number on first read; GameCycleFinish replaces it when the cycle
    /// advances.
    /// </summary>
    public GameCycleData CurrentCycleData {
        get {
            if (_currentCycleData == null) {
                _currentCycleData = GetCycle(_cycleNumber);
            }

            return _currentCycleData;
        }
    }

    private LevelId _progressLevel;

    /// <summary>
    /// Levels ordered before CabinetGrandpa are raised to it on read, so the result is never
    /// earlier than CabinetGrandpa.
    /// </summary>
    public LevelId ProgressLevel {
        get {
            if (_progressLevel < LevelId.CabinetGrandpa) {
                _progressLevel = LevelId.CabinetGrandpa;
            }

            return _progressLevel;
        }
    }


    [SerializeField]
    private List<CharacterInfo> _characterTimingInfo;

    public List<CharacterInfo> CharacterTimingInfo {
        get {
            return _characterTimingInfo;
        }
    }

    public void Initialize() {
        _levelChanger.OnStartLoad += SaveProgressLevel;

        // Defaults to cycle 0 when the pref is missing.
        _cycleNumber = new SerializedPrefsInt(CYClE_NUMBER_PREFS, 0).Value;

        // The default is this object's own JSON, so a first run deserializes to the current field
        // values.
        string json = new SerializedPrefsString(COLLECTED_TREASURE_PREFS, JsonUtility.ToJson(this)).Value;
        // FromJson builds a separate instance, so each persisted field is copied from it into this
        // one.
        _collectedTreasures = JsonUtility.FromJson<GameCycleController>(json)._collectedTreasures;
        _justGotTreasure = JsonUtility.FromJson<GameCycleController>(json)._justGotTreasure;
        _characterTimingInfo = JsonUtility.FromJson<GameCycleController>(json)._characterTimingInfo;

        // Adds an entry stamped with the current time for every friend id, none included, that the
        // saved list lacks, so later lookups by id find an entry.
        var allFriendIds = Enum.GetValues(typeof(FriendCharactersId)).Cast<FriendCharactersId>();
        foreach (var item in allFriendIds) {
            CharacterInfo info = _characterTimingInfo.Find(a => a._id == item);
            if (info == null) {
                info = new CharacterInfo();
                info._id = item;
                info._usedTime = _timeService.GetTime();
                _characterTimingInfo.Add(info);
            }
        }

        // Brings each entry's DateTime and string into step after loading.
        _characterTimingInfo.ForEach(a => a.Init());

        // Saves at once so newly added entries are persisted.
        SaveTreasures();

        Debug.Log("Cycles inited");
    }

    private void SaveProgressLevel(LevelId level) {
        // Loads of levels before CabinetGrandpa leave the stored progress level unchanged.
        if (level < LevelId.CabinetGrandpa) return;
        _progressLevel = level;
    }

    public void Dispose() {
        _levelChanger.OnStartLoad -= SaveProgressLevel;
    }

    private GameCycleData GetCycle(int cycleNumber) {
        // Returns the predefined cycle with that number if there is one, otherwise generates a
        // fresh one.
        if (_definedCycles.All(a => a.CycleNumber != cycleNumber)) {
            return GenerateCycle(cycleNumber);
        }
        return _definedCycles.Find(a => a.CycleNumber == cycleNumber);
    }

    /// <summary>
    /// Picks one minigame from each of three fixed pools by cycle number modulo pool size; cycle 4
    /// gives 4%2=0 CleanTheWhal, 4%3=1 DivingChameleonFish and 4%2=0 ChasingAwaySeagullsMinigame,
    /// and the lineup repeats every 6 cycles.
    /// </summary>
    private GameCycleData GenerateCycle(int cycleNumber) {
        GameCycleData newCycle = new GameCycleData();
        newCycle.CycleNumber = cycleNumber;
        newCycle.Minigames = new List<LevelId>();

        List<LevelId> firstMinigames = new List<LevelId> {
            LevelId.CleanTheWhal,
            LevelId.PhotoWithWhaleMinigame
        };
        LevelId firstMinigame = firstMinigames[cycleNumber % 2];
        newCycle.Minigames.Add(firstMinigame);

        List<LevelId> secondMinigames = new List<LevelId> {
            LevelId.DivingCollectCoins,
            LevelId.DivingChameleonFish,
            LevelId.DivingСollectSeashells
        };
        LevelId secondMinigame = secondMinigames[cycleNumber % 3];
        newCycle.Minigames.Add(secondMinigame);

        List<LevelId> thirdMinigames = new List<LevelId> {
            LevelId.ChasingAwaySeagullsMinigame,
            LevelId.FishingMinigame
        };
        LevelId thirdMinigame = thirdMinigames[cycleNumber % 2];
        newCycle.Minigames.Add(thirdMinigame);

		// Marks the session time at which this cycle began, which GameCycleFinish uses to measure
		// how long the prize took.
		_analitycsTime = _appTimeCounter.TotalSessionTimer;

		return newCycle;
    }

	public void GameCycleFinish(TreasureId treasure) {
		// Session time elapsed since the cycle began, divided by 60.
		_analitycsTime = (_appTimeCounter.TotalSessionTimer - _analitycsTime) / 60f;

		// Only the first three prizes are reported, as time_to_get_1_prize through
		// time_to_get_3_prize.
		if (CycleNumber >= 0 && CycleNumber < 3) {
			_analyticsService.LogEvent("GAME", new List<string> {
				$"time_to_get_{CycleNumber + 1}_prize", AnalyticsBaseEventsSender.Periods.Find(a => a == _analitycsTime).ToString()
			});
		}

		// Restarts the measurement for the next cycle.
		_analitycsTime = _appTimeCounter.TotalSessionTimer;

		_collectedTreasures.Add(treasure);
        _justGotTreasure = true;

        // Stamps the selected friend as used now and marks it selected, keeping the string copy in
        // step so the save below stores the time.
        _characterTimingInfo.Find(a => a._id == CurrentCycleData.SelectedCharacterId)._usedTime = _timeService.GetTime();
        _characterTimingInfo.Find(a => a._id == CurrentCycleData.SelectedCharacterId)._usedTimeString =
            _characterTimingInfo.Find(a => a._id == CurrentCycleData.SelectedCharacterId)._usedTime.ToString(CultureInfo.InvariantCulture);
        _characterTimingInfo.Find(a => a._id == CurrentCycleData.SelectedCharacterId)._selected = true;

        SaveTreasures();

        // The cycle number is written directly to its own pref; the progress level then restarts
        // at CabinetGrandpa and the next cycle's data is built at once.
        _cycleNumber++;
        PlayerPrefs.SetInt(CYClE_NUMBER_PREFS, _cycleNumber);
        _progressLevel = LevelId.CabinetGrandpa;
        _currentCycleData = GetCycle(_cycleNumber);
    }

    /// <summary>
    /// Removes every occurrence of the id; the change reaches prefs only on the next SaveTreasures
    /// call.
    /// </summary>
    public void RemoveTreasureFromCollecter(TreasureId treasureId) {
        _collectedTreasures.RemoveAll(a => a == treasureId);
    }

    public void SaveTreasures() {
        // JsonUtility writes the [SerializeField] fields and the public IsEnableAll; the cycle
        // number is kept separately.
        PlayerPrefs.SetString(COLLECTED_TREASURE_PREFS, JsonUtility.ToJson(this));
    }

    /// <summary>
    /// Held in memory in the current cycle data.
    /// </summary>
    public void SetSelectedCharacter(FriendCharactersId charID) {
        CurrentCycleData.SelectedCharacterId = charID;
    }
}
