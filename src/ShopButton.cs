/*
 * Holds a button texture with its URL and a flag for showing it.
 */
using UnityEngine;
public class ShopButton
{
	public Texture buttonTex;
	public string buttonURL;
	public bool showButton;
	
	public ShopButton(Texture tex, string url, bool enabled)
	{
		buttonTex = tex;
		buttonURL = url;
		showButton = enabled;
	}
}
