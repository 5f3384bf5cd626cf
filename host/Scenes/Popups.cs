/*
 * Builds four popup prefabs through Kit.Popup: Win, NewTreasure, Exit and Settings. Each builder
 * adds its popup component to the root and wires it to a window or to child buttons. NewTreasure
 * holds one treasure per TreasureId and a full-area close button. Settings gets a close button and
 * three sound-group switches, collected into one button list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>The popup prefabs listed in PopupsConfig, each with its close button.</summary>
public static class PopupPrefabs
{
    [PrefabBuilder]
    private static void Build()
    {
        // Kit.Window returns the transform that the face and the element are parented to.
        Kit.Popup("Popups/PopupWin", root =>
        {
            var window = Kit.Window(root);
            // The face list is set on a field named "faces", without the underscore the other
            // fields use.
            root.AddComponent<PopupWin>().Set("_window", window)
                .Set("faces", new List<tk2dSprite> { Kit.Add<tk2dSprite>("Face", window) })
                .Set("_elements", new List<Transform> { Kit.Obj("Element", window).transform });
        });
        Kit.Popup("Popups/PopupNewTreasure", root =>
        {
            // One treasure prefab per TreasureId, each a prefab of its own.
            var treasures = Enum.GetValues<TreasureId>().Select(id => Kit.Add<PopupNewTreasureTreasure>(id.ToString()).Set("_treasure", id)).ToList();
            // FillBlanks runs on every treasure's object after all of them are created.
            treasures.ForEach(t => Kit.FillBlanks(t.gameObject));
            root.AddComponent<PopupNewTreasure>().Set("_treasures", treasures);
            // The close button's 20 x 12 collider at z -1 is the popup's close area.
            Kit.Add<PopupCloseButton>("CloseButton", root.transform, 0, 0, -1).Clickable(20, 12);
        });
        Kit.Popup("Popups/Exit", root =>
        {
            // Unlike the Win popup, the Exit window is given the extra arguments 2 and 0.
            var window = Kit.Window(root, 2, 0);
            var popup = root.AddComponent<PopupConfirmExit>().Set("_window", window);
            Kit.Add<PopupConfirmExitConfirm>("ConfirmButton", window, -2, 0, -1).Clickable().Set("_popupConfirmExit", popup);
        });
        Kit.Popup("Popups/Settings", root =>
        {
            // The close button comes first in the list, then the music, sound and voice switches
            // at x -2, 0 and 2.
            var buttons = new List<Transform> { Kit.Add<PopupCloseButton>("CloseButton", root.transform, 3, 2, -1).Clickable().transform };
            foreach (var (name, group, x) in new[] { ("MusicSwitch", SoundGroup.Music, -2f), ("SoundSwitch", SoundGroup.Sfx, 0f), ("VoiceSwitch", SoundGroup.Voice, 2f) })
                buttons.Add(Kit.Add<SoundGroupSwitch>(name, root.transform, x, 0, -1).Clickable().Set("_group", group).transform);
            root.AddComponent<PopupSettings>().Set("_buttons", buttons);
        });
    }
}
