/*
 * Declares the ad provider contract: Init starts it, IsAvailable and Show take an AdType and
 * return a bool, Hide removes one, and events report load, show, close and reward steps.
 */
using System;


namespace Advertisment
{
	public delegate void OnRewardRecievedDelegate(int amount, string name);

	public interface IAdBehavior
	{
		event Action OnAdvertismentInit;
		event Action<AdType> OnLoaded;
		event Action<AdType> OnFailedLoad;
		event Action<AdType> OnClosed;
		event Action<AdType> OnFinished;
		event Action<AdType> OnShowed;
		event Action<AdType> OnClicked;
		event OnRewardRecievedDelegate OnRewardRecieved;

		void Init();
		bool IsAvailable(AdType adType);
		bool Show(AdType adType, string tag = "");
		void Hide(AdType adType);
	}
}
