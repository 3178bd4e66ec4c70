/*
 * Writes the local date (month/day/year) and long time to a text field each frame, red from 3:00
 * to 3:59 in the morning and green otherwise.
 */
using System;
using TMPro;
using UnityEngine;

public class SimpleClock : MonoBehaviour
{
	// Update is called once per frame
	public void Update()
	{
		if (System.DateTime.Now.Hour == 3)
		{
			clockTimeText.text = "<color=red>" + System.DateTime.Now.ToString("MM/dd/yy") + "\n" + System.DateTime.Now.ToLongTimeString() + "</color>";
		}
		else
		{
			clockTimeText.text = "<color=green>" + System.DateTime.Now.ToString("MM/dd/yy") + "\n" + System.DateTime.Now.ToLongTimeString() + "</color>";
		}
	}

	public TMP_Text clockTimeText;
}
