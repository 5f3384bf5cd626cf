/*
 * Lists full-version popup variants: none, in-app purchase only, or with ads.
 */
using Store;
using UnityEngine;
using UnityEngine.UI;

public enum PopupFullversionType
{
    None,
    InAppOnly,
    WithAds
}
