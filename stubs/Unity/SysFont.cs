// Stands in for the SysFont plug-in's SysFontText (a text drawn with the device's font). It holds what
// is set and measures the text plainly: a character is half the font size wide (a wide one, such as
// Hangul or CJK, the full size), a line is the font size high. Host.Screen lists it.
using UnityEngine;

public class SysFontText : MonoBehaviour
{
	public enum PivotAlignment { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	string text = string.Empty;
	public string Text { get { return text; } set { text = value ?? string.Empty; } }
	public int FontSize { get; set; }
	public Color FontColor { get; set; } = Color.white;
	public PivotAlignment Pivot { get; set; }

	public int TextWidthPixels
	{
		get
		{
			float max = 0;
			foreach (string line in text.Split('\n'))
			{
				float w = 0;
				foreach (char c in line) w += c < 0x1100 ? FontSize / 2f : FontSize;
				if (w > max) max = w;
			}
			return (int)max;
		}
	}
	public int TextHeightPixels { get { return text.Length == 0 ? 0 : text.Split('\n').Length * FontSize; } }
	public int WidthPixels { get { return TextWidthPixels; } }
	public int HeightPixels { get { return TextHeightPixels; } }

	public void UpdateScale() { }
}
