/*
 * Popup record whose properties Json.NET fills through their private setters, because they are
 * marked with JsonProperty.
 */
using Newtonsoft.Json;

public sealed class PopupData
{
    public PopupData() { }

    [JsonProperty]
    public PopupId PopupId { get; private set; }

    [JsonProperty]
    public string ResourcesPath { get; private set; }
}
