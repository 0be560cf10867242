/*
 * Leaderboard row with rank, score, name and country flag, each set by its own call. The player's
 * own row gets a cyan rank background; other rows keep their color.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RankUserBlackhole : MonoBehaviour {
	public int rank;
	public Image imgRankBg;
	public Text txtRank;
	public Text txtName;
	public Text txtScore;
	public Image imgFlag;

	public void SetRank(int rank, int score, bool isMe)
	{
		this.rank = rank;
		txtRank.text = rank.ToString();
		txtScore.text = String.Format("{0}", score);

		if (isMe)
		{
			imgRankBg.color = new Color32(0, 255, 255, 255);
		}
	}

	public void SetName(string name)
	{
		if (name.Contains("\\u")) {
			name = DGMisc.DecodeEncodedNonAsciiCharacters(name);
		}
		txtName.text = name;
	}

	public void SetFlag(int countryCode)
	{
		// A missing flag sprite in Resources leaves the current one in place.
		Sprite sprite = Resources.Load<Sprite>(string.Format("Flags/{0}", DGMisc.GetCountryCode(countryCode)));
		if (sprite != null) {
			imgFlag.sprite = sprite;
		}
	}
}
