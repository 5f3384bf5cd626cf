using System;

public interface IInternetConnection
{
	bool IsInternetExists { get; }

	/// <summary>
	/// Callers that omit messageType pass none; onClose below may be left null.
	/// </summary>
	void CheckConnection(Action onSuccess, Action onFail, LostInternetMessage messageType = LostInternetMessage.none);
	void ShowLostInternetMessage(LostInternetMessage messageType, Action onClose = null);
}
