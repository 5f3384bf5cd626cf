using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The loadscreen over every scene change that asks for it: shown by LevelChanger before the load,
/// hidden _hideDelay seconds after the next scene is loaded.
/// </summary>
public class LoadscreenManager : MonoBehaviour
{
    [SerializeField] private GameObject _screen;
    [SerializeField] private float _showTime = 0.5f;
    [SerializeField] private float _hideDelay = 0.5f;

    protected virtual void Start()
    {
        _screen.SetActive(false);
    }

    private void OnEnable()
    {
        SceneManager.sceneLoaded += SceneLoaded;
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= SceneLoaded;
    }

    public void Show(LevelId nextLevel, Action callback)
    {
        StartCoroutine(ShowCoroutine(nextLevel, callback));
    }

    /// <summary>
    /// The callback runs once the screen has been up for _showTime.
    /// </summary>
    protected virtual IEnumerator ShowCoroutine(LevelId nextLevel, Action callback)
    {
        _screen.SetActive(true);
        yield return new WaitForSeconds(_showTime);
        callback?.Invoke();
    }

    private void SceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (_screen.activeSelf)
            Invoke(nameof(Hide), _hideDelay);
    }

    private void Hide()
    {
        _screen.SetActive(false);
    }
}
