/*
 * Forwards both pointer presses and drags on this element to the player's TrySkip, so seeking
 * works on tap and on scrub.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class VideoProgressBar : MonoBehaviour, IDragHandler, IPointerDownHandler
{
	public YoutubePlayer player;
	public void OnDrag(PointerEventData eventData)
	{
		player.TrySkip(eventData);
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		player.TrySkip(eventData);
	}

}
