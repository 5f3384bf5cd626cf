/*
 * Maps the current screen to the nearest of five listed aspect ratios.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class DeviceInfo
{
    private static readonly Dictionary<DeviceAspectRatio, float> Ratios = new Dictionary<DeviceAspectRatio, float>
    {
        { DeviceAspectRatio.ratio_4x3, 4f / 3f },
        { DeviceAspectRatio.ratio_3x2, 1.5f },
        { DeviceAspectRatio.ratio_16x10, 1.6f },
        { DeviceAspectRatio.ratio_16x9, 16f / 9f },
        { DeviceAspectRatio.ratio_2x1, 2f },
    };

    /// <summary>
    /// The listed ratio nearest to the screen's long side over its short side.
    /// </summary>
    public static DeviceAspectRatio DeviceAspectRatio
    {
        get
        {
            // Long side over short side keeps the ratio at 1 or more in either orientation. For
            // example, 1920x1080 gives 1.78, which maps to ratio_16x9, and 2400x1080 gives 2.22,
            // which maps to ratio_2x1.
            var ratio = (float)Mathf.Max(Screen.width, Screen.height) / Mathf.Min(Screen.width, Screen.height);
            return Ratios.OrderBy(a => Mathf.Abs(a.Value - ratio)).First().Key;
        }
    }
}
