using System;

public interface IInternetConnection
{
	bool IsInternetExists { get; }

	/// <summary>
	/// Callers that omit nativeMessage pass none; onFail and onClose below may be left null.
	/// </summary>
	void CheckConnection(Action onSuccess, Action onFail = null, LostInternetMessage nativeMessage = LostInternetMessage.none);
	void ShowLostInternetMessage(LostInternetMessage messageType, Action onClose = null);
}
