/*
 * Slides the rating panel in on start and records did_show_rate = 1 in PlayerPrefs; the button
 * opens the review URL.
 */
using UnityEngine;
using DG.Tweening;

public class RatingPopup : DGPopup
{
	public RectTransform rtPopup;

	void Start()
	{
		rtPopup.anchoredPosition = new Vector2(0, 1000.0f);
		rtPopup.DOAnchorPos(new Vector2(0, 30.0f), 1.0f).SetEase(Ease.OutBack);
		PlayerPrefs.SetInt("did_show_rate", 1);
	}

	public void OnClickRate()
	{
		Application.OpenURL(Define.ReviewUrl);
	}
}
