/*
 * Shows the given sprite on this GameObject's Image component.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClanEmblemAvatar : MonoBehaviour
{
	public void SetClanSprite(Sprite sprite)
    {
		GetComponent<Image>().sprite = sprite;
	}
}
