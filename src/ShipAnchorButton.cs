/*
 * A button that forwards both tap paths to OnAnchorClick; only the press path also runs the base
 * handler.
 */
using System;

public class ShipAnchorButton : AbstractButton
{
	public event Action OnAnchorClick;

	protected override void ButtonAction()
	{
		OnAnchorClick();
	}

	protected override void ButtonPressed()
	{
		OnAnchorClick();
		base.ButtonPressed();
	}
}
