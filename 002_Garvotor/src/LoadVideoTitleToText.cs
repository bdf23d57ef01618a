/*
 * Copies the player's video title into a TextMesh when SetVideoTitle is called.
 */
using UnityEngine;

public class LoadVideoTitleToText : MonoBehaviour
{
	public TextMesh textMesh;
	public YoutubePlayer player;

	public void SetVideoTitle()
	{
		textMesh.text = player.GetVideoTitle();
	}
}
