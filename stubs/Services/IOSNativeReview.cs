// Stand-in for the iOS native store-review plugin: the game only injects it (Android build), so it holds nothing.
public class IOSNativeReview
{
}
