/// <summary>
/// Routes a tap on the float to the linked cat's CatchFish.
/// </summary>
public class FloatController : AbstractButton
{
	[UnityEngine.SerializeField] CatController _catController;

    protected override void ButtonAction()
    {
		_catController.CatchFish();
    }
}
