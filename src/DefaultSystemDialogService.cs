using UnityEngine;

public class DefaultSystemDialogService : ISystemDialogService
{
    public void Show(MobileSystemDialog mobileSystemDialog)
    {
		#if UNITY_EDITOR
		Debug.Log(mobileSystemDialog.TitleText + " " + mobileSystemDialog.BodyText);
		#endif
    }
}
