/*
 * Turns the child buttons into a blend mode picker. Each button is labelled with one blend mode
 * and wired to it. A click stores that mode in a static field that other demo components poll,
 * then marks the chosen button green.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;
using UnityEngine.UI;

namespace BlendModes
{
	public class DemoBlendModePicker : MonoBehaviour
	{
		private const int BlendModeCount = 26;

		public static BlendMode SelectedBlendMode = BlendMode.ColorDodge;
		
		private void Start()
		{
			var buttons = new List<Button>(BlendModeCount);
			foreach(Transform child in this.transform)
			{
				if (child.GetComponent<Button>())
					buttons.Add(child.GetComponent<Button> ());
			}

			for (int i = 0; i < BlendModeCount; i++)
			{
				var number = i;
				// The regex puts a space before each inner capital letter, so ColorDodge reads
				// Color Dodge.
				buttons[number].GetComponentInChildren<Text>().text = Regex.Replace(((BlendMode) number).ToString(), @"(\B[A-Z])", " $1");
				if(SelectedBlendMode == (BlendMode) number)
					buttons[number].GetComponent<Image>().color = Color.green;
				buttons[number].onClick.RemoveAllListeners();
				buttons[number].onClick.AddListener(() =>
				{
					SelectedBlendMode = (BlendMode)number;
					foreach(var btn in buttons)
					{
						btn.GetComponent<Image>().color = btn == buttons[number] ? Color.green : Color.white;	
					}
				});
			}
		}
	}
}
