// Stand-in for NGUI's UIImageButton: swaps its target sprite between the normal, hover and pressed sprite names.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite = "";
	public string hoverSprite = "";
	public string pressedSprite = "";
	public string disabledSprite = "";

	void Awake()
	{
		if (target == null) target = GetComponentInChildren<UISprite>();
	}

	void OnEnable()
	{
		UpdateImage();
	}

	// Shows the normal sprite (a message the game sends after changing normalSprite).
	public void UpdateImage()
	{
		SetSprite(normalSprite);
	}

	void OnPress(bool pressed)
	{
		if (!enabled) return;
		SetSprite(pressed ? pressedSprite : normalSprite);
	}

	// An empty name is skipped, as NGUI skips a sprite its atlas does not have.
	void SetSprite(string sprite)
	{
		if (target == null || string.IsNullOrEmpty(sprite)) return;
		target.spriteName = sprite;
	}
}
