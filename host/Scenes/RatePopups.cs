/*
 * Builds two popup prefabs with Kit. The rate popup's PopupRate gets its window, five smile
 * buttons that each point back to it, and a feedback page holding a text input and a send button.
 * The smiles and the feedback page are each put into their own one-item page list. The push
 * popup's PopupPushRequest gets its window and a yes button wired back to it.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>The rate popup (five smiles, then the feedback page) and the push request popup.</summary>
public static class RatePopups
{
    [PrefabBuilder]
    private static void Build()
    {
        Kit.Popup("Popups/Rate", root =>
        {
            var window = Kit.Window(root, 5, 3);
            var popup = root.AddComponent<PopupRate>().Set("_window", window);
            var smiles = Kit.Obj("Smiles", window);
            var page2 = Kit.Obj("FeedbackPage", window);
            // The feedback page starts inactive, so only the smiles show when the popup opens.
            page2.SetActive(false);
            var input = Kit.Add<TextMeshProInput>("FeedbackText", page2.transform, 0, 1, -1).Clickable(6, 2);
            // The input's label is a TextMeshPro added on the input's own object.
            input.Set("_label", input.gameObject.AddComponent<TextMeshPro>());
            popup.Set("_feedbackText", input);
            Kit.Add<PopupRateSendButton>("SendButton", page2.transform, 0, -2, -1).Clickable(2, 1).Set("_popup", popup);
            // The third Kit.Add argument is 2 * i - 6, so smiles 1 to 5 get -4, -2, 0, 2 and 4:
            // steps of 2, centred on 0.
            popup.Set("_smiles", Enumerable.Range(1, 5).Select(i =>
                Kit.Add<PopupRateSmile>("Smile" + i, smiles.transform, 2 * i - 6, 0, -1).Clickable().Set("_popupController", popup)).ToList());
            popup.Set("_page1", new List<Transform> { smiles.transform });
            popup.Set("_page2", new List<Transform> { page2.transform });
        });
        Kit.Popup("Popups/Push", root =>
        {
            var window = Kit.Window(root, 5, 3);
            var popup = root.AddComponent<PopupPushRequest>().Set("_window", window);
            Kit.Add<PopupPushRequestYesButton>("YesButton", window, 0, -2, -1).Clickable(2, 1).Set("_popupPushRequest", popup);
        });
    }
}
