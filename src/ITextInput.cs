/*
 * Ticked text input contract that starts or stops input for a listener, with input and activation
 * events.
 */
using System;

public interface ITextInput : Zenject.ITickable
{
	event Action<string> OnInput;

	event Action<AbstactTextInputListener> OnActivate;
	event Action<AbstactTextInputListener> OnDeactivate;

	void StartInput(AbstactTextInputListener textInputListener, string startText = "");
	void StopInput();
}
