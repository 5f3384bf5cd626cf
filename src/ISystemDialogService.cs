/// <summary>
/// Single-method contract that shows a given MobileSystemDialog.
/// </summary>
public interface ISystemDialogService
{
	void Show(MobileSystemDialog mobileSystemDialog);
}
