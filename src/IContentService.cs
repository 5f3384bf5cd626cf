/*
 * Content access contract with paid and unlock-all flags and an unlock-all event.
 */
using System;

public interface IContentService : Zenject.IInitializable, IDisposable
	{
		event Action OnUnlockAll;

		bool IsPaidVersion { get; }
		bool IsUnlockAll { get; }
	}
