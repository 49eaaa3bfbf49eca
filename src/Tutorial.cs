/// <summary>
/// Tutorial numbers for MainApp.LoadTutorial, the same as the tutorial pictures in MSR bundle T.
/// </summary>
public class e_Tutorial
{
	public const int Step5 = 5;		// hero management, fusion tab
}

public class Tutorial
{
	public enum Location
	{
		LANGLEY_TRAINING = 7,		// training rooms
	}
}
