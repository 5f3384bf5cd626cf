/*
 * Parental control contract: question text, a boolean result event, and ControlTransition taking
 * two actions.
 */
using System;


public interface IParentalControl
{
	string Question { get; }

	event Action<bool> OnParentalControlResult;

	void ControlTransition(Action transition, Action parentalControl);
}
