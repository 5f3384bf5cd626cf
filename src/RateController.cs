/*
 * Holds the stored voting-available flag and opens the store voting link, clearing that flag.
 */
using UnityEngine;
using Zenject;

public class RateController : IInitializable
{
    [Inject] private readonly IContentService _contentService;
    [Inject] private IParentalControl _parentalControl;
    [Inject] private IOSNativeReview _iosNativeReview;

    /// <summary>
    /// Null until Initialize runs, so anything reading it, such as PopupRate, needs Initialize
    /// first.
    /// </summary>
    public SerializedPrefsBool IsVotingAvailibale;

    public void Initialize()
    {
        // The prefs key is encrypted to Base64 first; the flag defaults to true.
        IsVotingAvailibale = new SerializedPrefsBool(("RateController.IsVotingAvailibale_01").EncryptToBase64(), true);
    }

    public void RateNow()
    {
        Transition();
    }

    private void Transition()
    {
        // Cleared before the URL opens, so voting counts as done even if the player returns
        // without rating.
        IsVotingAvailibale.Value = false;
        Application.OpenURL(ServicesIds.VotingURL);
    }
}
