/*
 * One leaderboard row. setRankData fills in the rank, decoded name, score and picture, and marks
 * the first-place row and the player's own row. SetOrientation moves the row's parts for landscape
 * or portrait. setRankData must run before SetOrientation, since the picture background offset
 * reads the stored rank.
 */
using System;
using UnityEngine;

public class RankUser : MonoBehaviour {
	public int rank;
	public UnityEngine.UI.Text txtName;
	public UnityEngine.UI.Text txtScore;
	public UnityEngine.UI.Text txtRank;
	public UnityEngine.UI.Image imgRankBg;
	public Sprite spRankBgYellow;
	public Sprite spRankBgBlue;
	public UnityEngine.UI.Image imgPictureBg;
	public Sprite spPictureBgKing;
	public RectTransform mask;
	public DGPicture socialPicture;
	public UnityEngine.UI.Image boundLine;
	public Sprite spBoundLineV;
	public Sprite spBoundLineH;

	public ScreenOrientation currentOrientation;

	public void setRankData(int rank, string name, string pictureUrl, float score, bool isMe, bool isFloat)
	{
		this.rank = rank;
		txtRank.text = rank.ToString();
		// Names holding a literal backslash-u escape are decoded before display.
		if (name.Contains("\\u")) {
			name = DGMisc.DecodeEncodedNonAsciiCharacters(name);
		}
		txtName.text = name;
		if (isFloat) {
			// F2 rounds to two places, so 3.14159 shows 3.14; otherwise the cast drops the
			// fraction, so 12.9 shows 12.
			txtScore.text = String.Format("{0:F2}", score);
		} else {
			txtScore.text = String.Format("{0}", (int)score);
		}

		if (rank == 1)
		{
			imgPictureBg.sprite = spPictureBgKing;
			imgPictureBg.SetNativeSize();
			imgPictureBg.rectTransform.anchoredPosition = new Vector2(23, -48.5f);
		}

		// Rows not marked isMe keep the prefab's rank background.
		if (isMe) {
			imgRankBg.sprite = spRankBgYellow;
		}
		socialPicture.SetPicture(ImageType.UIImage, pictureUrl, null);
	}

	public void SetOrientation(ScreenOrientation orientation)
	{
		// Resets the scale and position that reparenting into the grid can change.
		transform.localScale = Vector3.one;
		transform.localPosition = Vector3.zero;

		if (orientation == ScreenOrientation.LandscapeLeft || orientation == ScreenOrientation.LandscapeRight) {
			boundLine.sprite = spBoundLineH;
			boundLine.rectTransform.anchoredPosition = new Vector2(0, -44);
			// Rank 1's king frame sits 11 units higher, for example at y = 6 in landscape and 31
			// in portrait.
			imgPictureBg.rectTransform.anchoredPosition = new Vector2(-40, -5 + (rank == 1 ? 11 : 0));
			mask.anchoredPosition = new Vector2(-40, -5);
			txtName.rectTransform.anchoredPosition = new Vector2(42, 15);
			txtScore.rectTransform.anchoredPosition = new Vector2(42, -15);
			imgRankBg.rectTransform.anchoredPosition = new Vector2(-70, 21);
		} else if (orientation == ScreenOrientation.Portrait) {
			boundLine.sprite = spBoundLineV;
			boundLine.rectTransform.anchoredPosition = new Vector2(48.2f, 0);
			imgPictureBg.rectTransform.anchoredPosition = new Vector2(0, 20 + (rank == 1 ? 11 : 0));
			mask.anchoredPosition = new Vector2(0, 20);
			txtName.rectTransform.anchoredPosition = new Vector2(-3.3f, -32);
			txtScore.rectTransform.anchoredPosition = new Vector2(-3.3f, -53);
			imgRankBg.rectTransform.anchoredPosition = new Vector2(-30, 46);
		}

		imgPictureBg.SetNativeSize();
		boundLine.SetNativeSize();
		currentOrientation = orientation;
	}
}
