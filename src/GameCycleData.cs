/*
 * Holds one game cycle's plan: its number, the minigames to play, those already finished and the
 * friend character chosen for it.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameCycleData {
    private int _cycleNumber;
    public int CycleNumber
    {
        get {
            return _cycleNumber;
        }
        set {
            _cycleNumber = value;
        }
    }

    private List<LevelId> _minigames;
    public List<LevelId> Minigames
    {
        get {
            return _minigames;
        }
        set {
            _minigames = value;
        }
    }

    private List<LevelId> _finishedMinigames;
    /// <summary>
    /// Created empty on first read, so callers can add to it without a null check.
    /// </summary>
    public List<LevelId> FinishedMinigames {
        get {
            if (_finishedMinigames == null) {
                _finishedMinigames = new List<LevelId>();
            }
            return _finishedMinigames;
        }
        set {
            _finishedMinigames = value;
        }
    }

    /// <summary>
    /// Holds the enum's zero value until set.
    /// </summary>
    private FriendCharactersId _selectedCharacterId;
    public FriendCharactersId SelectedCharacterId {
        get {
            return _selectedCharacterId;
        }
        set {
            _selectedCharacterId = value;
        }
    }
}
