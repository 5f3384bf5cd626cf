/*
 * Reads the popups config once, on the first Create, into a PopupId-to-path map. Each call then
 * loads that prefab, instantiates it through the container with the given arguments and tags it
 * with its id.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Zenject;

/// <summary>
/// Builds popups from the prefabs that the PopupsConfig resource names per PopupId.
/// </summary>
public class PopupFactory
{
    [Inject] private readonly DiContainer _container;

    private Dictionary<PopupId, string> _paths;

    public PopupScreen Create(PopupId popupId, Transform parent, object[] args)
    {
        if (_paths == null)
        {
            var config = Resources.Load<TextAsset>(CommonSubmoduleConstants.POPUPS_CONFIG).text;
            _paths = JsonConvert.DeserializeObject<List<PopupData>>(config).ToDictionary(a => a.PopupId, a => a.ResourcesPath);
        }

        // An id absent from the config makes this lookup throw.
        var prefab = Resources.Load<GameObject>(_paths[popupId]);
        var popup = _container.InstantiatePrefabForComponent<PopupScreen>(prefab, parent, args);
        popup.PopupId = popupId;
        return popup;
    }
}
