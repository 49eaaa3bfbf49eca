/// <summary>
/// The player's state, as the server sends it in Ruler.nStatus.
/// </summary>
public class CtrlMyInfo
{
	public enum STATUS
	{
		HUNTER,				// no protection
		PROTECTION,			// bought protection shield, until Ruler.nLeftProtection
		PROTECTION_USER,	// beginner protection
	}
}
