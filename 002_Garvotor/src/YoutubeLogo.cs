/*
 * Opens the configured URL when this object's collider is clicked.
 */
using UnityEngine;

public class YoutubeLogo : MonoBehaviour
{
	public string youtubeurl;

	void OnMouseDown()
	{
		Application.OpenURL(youtubeurl);
	}
}
