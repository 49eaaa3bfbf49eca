/// <summary>
/// Atlas slot names for CacheGraphics and Image2D (the slot numbers the other files write
/// directly).
/// </summary>
public class IMG
{
	/// <summary>
	/// The localized UI atlas: popups, buttons and icons.
	/// </summary>
	public const int BTNS = 2;
}

/// <summary>
/// Text slots of CacheGraphics.txts for cg.drawString; each text of a screen needs its own slot.
/// </summary>
public class TXT
{
	public const int BTNS = 0;
	public const int CAPTION = 1;
	public const int MAIN_MENU = 2;
}
