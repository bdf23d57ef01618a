/*
 * Each physics step sets a Text label to ">" while the player reports pauseCalled, and to "II"
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseIcon : MonoBehaviour
{
	public YoutubePlayer p;

	Text label;

	// Use this for initialization
	void Start()
	{
		label = GetComponent<Text>();
	}

	void FixedUpdate()
	{
		if (p.pauseCalled)
		{
			label.text = ">";
		}
		else
		{
			label.text = "II";
		}
	}
}
