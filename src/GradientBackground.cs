/*
 * Applies one of a fixed table of four-color palettes, picked by index, to three stacked gradient
 * quads. Each quad gets a pair of neighboring palette colors (top and middle, middle and bottom,
 * bottom and flare), so each quad shares one color with the quad next to it. Indexes 0 through 20
 * have entries, with 19 and 20 sharing one palette. Any other index falls back to the palette of
 * index 0. GetBottomColor reads a color back from the bottom quad rather than from the table.
 */
using UnityEngine;

public class GradientBackground : MonoBehaviour
{
	/// <summary>
	/// All three quads must be assigned in the inspector, because SetColor calls each of them with
	/// no null check.
	/// </summary>
	public GradientQuad topBG;
	public GradientQuad midBG;
	public GradientQuad bottomBG;

	public void SetColor(int index)
	{
		// Every switch branch, default included, overwrites all four colors, so these white values
		// never reach the quads; they only give the locals a definite value.
		Color topColor = Color.white;
		Color middleColor = Color.white;
		Color bottomColor = Color.white;
		Color flareColor = Color.white;

		// Every palette entry uses alpha 255, so the quads are always given fully opaque colors.
		switch (index) {
		case 0:
			topColor = new Color32(0, 0, 0, 255);
			middleColor = new Color32(0, 20, 57, 255);
			bottomColor = new Color32(0, 100, 141, 255);
			flareColor = new Color32(30, 191, 215, 255);
			break;
		case 1:
			topColor = new Color32(58, 0, 31, 255);
			middleColor = new Color32(62, 24, 46, 255);
			bottomColor = new Color32(113, 109, 96, 255);
			flareColor = new Color32(140, 135, 119, 255);
			break;
		case 2:
			topColor = new Color32(23, 52, 76, 255);
			middleColor = new Color32(70, 109, 121, 255);
			bottomColor = new Color32(189, 139, 90, 255);
			flareColor = new Color32(66, 62, 61, 255);
			break;
		case 3:
			topColor = new Color32(0, 0, 7, 255);
			middleColor = new Color32(9, 16, 46, 255);
			bottomColor = new Color32(104, 134, 154, 255);
			flareColor = new Color32(165, 100, 54, 255);
			break;
		case 4:
			topColor = new Color32(16, 28, 68, 255);
			middleColor = new Color32(41, 61, 141, 255);
			bottomColor = new Color32(103, 128, 162, 255);
			flareColor = new Color32(112, 57, 38, 255);
			break;
		case 5:
			topColor = new Color32(7, 12, 30, 255);
			middleColor = new Color32(55, 71, 137, 255);
			bottomColor = new Color32(215, 192, 208, 255);
			flareColor = new Color32(250, 220, 193, 255);
			break;
		case 6:
			topColor = new Color32(25, 18, 9, 255);
			middleColor = new Color32(180, 49, 0, 255);
			bottomColor = new Color32(242, 114, 15, 255);
			flareColor = new Color32(234, 52, 0, 255);
			break;
		case 7:
			topColor = new Color32(10, 30, 80, 255);
			middleColor = new Color32(59, 104, 168, 255);
			bottomColor = new Color32(196, 243, 227, 255);
			flareColor = new Color32(189, 167, 130, 255);
			break;
		case 8:
			topColor = new Color32(0, 6, 37, 255);
			middleColor = new Color32(39, 79, 112, 255);
			bottomColor = new Color32(215, 218, 196, 255);
			flareColor = new Color32(198, 83, 0, 255);
			break;
		case 9:
			topColor = new Color32(0, 43, 88, 255);
			middleColor = new Color32(99, 95, 91, 255);
			bottomColor = new Color32(191, 114, 47, 255);
			flareColor = new Color32(255, 248, 150, 255);
			break;
		case 10:
			topColor = new Color32(6, 27, 71, 255);
			middleColor = new Color32(75, 103, 157, 255);
			bottomColor = new Color32(195, 193, 193, 255);
			flareColor = new Color32(221, 170, 111, 255);
			break;
		case 11:
			topColor = new Color32(35, 10, 49, 255);
			middleColor = new Color32(115, 19, 48, 255);
			bottomColor = new Color32(201, 46, 54, 255);
			flareColor = new Color32(241, 95, 76, 255);
			break;
		case 12:
			topColor = new Color32(11, 15, 40, 255);
			middleColor = new Color32(82, 47, 50, 255);
			bottomColor = new Color32(194, 71, 47, 255);
			flareColor = new Color32(214, 98, 51, 255);
			break;
		case 13:
			topColor = new Color32(3, 10, 69, 255);
			middleColor = new Color32(59, 78, 148, 255);
			bottomColor = new Color32(230, 231, 229, 255);
			flareColor = new Color32(218, 117, 54, 255);
			break;
		case 14:
			topColor = new Color32(12, 26, 81, 255);
			middleColor = new Color32(37, 64, 162, 255);
			bottomColor = new Color32(124, 161, 224, 255);
			flareColor = new Color32(215, 219, 238, 255);
			break;
		case 15:
			topColor = new Color32(0, 3, 31, 255);
			middleColor = new Color32(14, 72, 128, 255);
			bottomColor = new Color32(153, 183, 223, 255);
			flareColor = new Color32(188, 245, 255, 255);
			break;
		case 16:
			topColor = new Color32(0, 0, 8, 255);
			middleColor = new Color32(57, 52, 71, 255);
			bottomColor = new Color32(168, 112, 108, 255);
			flareColor = new Color32(244, 102, 54, 255);
			break;
		case 17:
			topColor = new Color32(20, 0, 0, 255);
			middleColor = new Color32(93, 4, 0, 255);
			bottomColor = new Color32(236, 62, 30, 255);
			flareColor = new Color32(255, 119, 53, 255);
			break;
		case 18:
			topColor = new Color32(25, 42, 59, 255);
			middleColor = new Color32(67, 72, 80, 255);
			bottomColor = new Color32(217, 115, 24, 255);
			flareColor = new Color32(255, 199, 42, 255);
			break;
		// Case 19 falls through to case 20, so both indexes produce exactly the same palette.
		case 19:
		case 20:
			topColor = new Color32(0, 3, 10, 255);
			middleColor = new Color32(48, 51, 55, 255);
			bottomColor = new Color32(199, 122, 94, 255);
			flareColor = new Color32(255, 79, 0, 255);
			break;
		// Out-of-range indexes repeat the case 0 values, so SetColor(21) and SetColor(-1) both
		// look the same as SetColor(0).
		default:
			topColor = new Color32(0, 0, 0, 255);
			middleColor = new Color32(0, 20, 57, 255);
			bottomColor = new Color32(0, 100, 141, 255);
			flareColor = new Color32(30, 191, 215, 255);
			break;
		}

		// Passing each band's lower color as the next band's upper color chains the gradients:
		// middleColor ends topBG and starts midBG, and bottomColor ends midBG and starts bottomBG.
		topBG.SetColor(topColor, middleColor);
		midBG.SetColor(middleColor, bottomColor);
		bottomBG.SetColor(bottomColor, flareColor);
	}

	/// <summary>
	/// The result comes from the bottom quad's stored colors, so it reflects whatever SetColor last
	/// applied to that quad.
	/// </summary>
	public Color32 GetBottomColor(int index)
	{
		return bottomBG.GetColor(1);
	}
}
