/*
 * Load screen whose art depends on the destination. FindIsland shows the ship; any other level
 * shows the default background and a random character that differs from the previous one.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class SwitchableLoadScreen : LoadscreenManager {
    [SerializeField] private GameObject _defaultBg;
    [SerializeField] private List<GameObject> _chars;
    [SerializeField] private GameObject _ship;

    private GameObject _lastChar;

    protected override void Start () {
        base.Start();

        // The character is only chosen here, not shown, so the first non-island load picks a
        // different one.
        _lastChar = _chars.GetRandomItem();
    }

    /// <summary>
    /// This method is not an iterator, so the setup runs as soon as it is called, before the base
    /// coroutine is stepped.
    /// </summary>
    protected override IEnumerator ShowCoroutine (LevelId nextLevel, Action callback) {
        if ( nextLevel == LevelId.FindIsland ) {
            _ship.SetActive(true);
            _defaultBg.SetActive(false);
        }
        else {
            _ship.SetActive(false);
            _defaultBg.SetActive(true);

            _lastChar.SetActive(false);
            _chars.ForEach(a => { a.SetActive(false);});

            // Only the last pick is excluded, so with two or more characters the same one never
            // appears twice in a row.
            _lastChar = _chars.FindAll(a => a != _lastChar).GetRandomItem();
            _lastChar.SetActive(true);
        }

        return base.ShowCoroutine(nextLevel, callback);
    }
}
