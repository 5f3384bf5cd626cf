/*
 * Describes one sound for Newtonsoft.Json: an id, a volume, a Resources path to the clip, and the
 * levels it applies to.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace SoundsFramework
{
    public class SoundItem
    {
        [JsonProperty]
        public string SoundId { get; private set; }

        [JsonProperty]
        public float Volume { get; private set; }

        [JsonProperty]
        public string ClipResourcesPath { get; private set; }

        /// <summary>
        /// This field is serialized because Scenes is ignored; JsonProperty lets Json.NET fill the
        /// private field and setters.
        /// </summary>
        [JsonProperty]
        List<LevelId> _scenes = new List<LevelId>();

        /// <summary>
        /// Each read returns a new copy, so changing it leaves the item's list unchanged.
        /// </summary>
        [JsonIgnore]
        public List<LevelId> Scenes { get { return new List<LevelId>(_scenes); } }

        /// <summary>
        /// Defaults are volume 1 and empty strings, and Json.NET overwrites whatever the JSON
        /// supplies.
        /// </summary>
        public SoundItem()
        {
            SoundId = string.Empty;
            Volume = 1f;
            ClipResourcesPath = string.Empty;
            _scenes = new List<LevelId>();
        }

        public SoundItem(string soundId)
        {
            SoundId = soundId;
            Volume = 1f;
            ClipResourcesPath = string.Empty;
            _scenes = new List<LevelId>();
        }
    }
}
