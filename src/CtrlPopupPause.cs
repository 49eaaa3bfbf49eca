/// <summary>
/// Declares an empty scene type that adds nothing to CtrlScene.
/// </summary>
public class CtrlPopupPause : CtrlScene
{
	public CtrlPopupPause ()
	{
	}
}
