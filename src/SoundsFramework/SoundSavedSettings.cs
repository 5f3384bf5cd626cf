namespace SoundsFramework
{
    /// <summary>
    /// Whether each sound group is on, kept in PlayerPrefs; every group starts on.
    /// </summary>
    public class SoundSavedSettings
    {
        public bool GetState(SoundGroup group)
        {
            return new SerializedPrefsBool("SoundGroup." + group, true).Value;
        }

        public void SetState(SoundGroup group, bool state)
        {
            new SerializedPrefsBool("SoundGroup." + group, true).Value = state;
        }
    }
}
