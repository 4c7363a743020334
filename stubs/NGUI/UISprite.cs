// Stand-in for NGUI's UISprite: a widget that shows the atlas sprite named by spriteName (the name is all that is kept).
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField] string mSpriteName = "";

	public string spriteName
	{
		get { return mSpriteName; }
		set
		{
			if (value == null) value = "";
			if (mSpriteName != value)
			{
				mSpriteName = value;
				MarkAsChanged();
			}
		}
	}

	// The lighter rebuild request of NGUI: the same mark here.
	public void MarkAsChangedLite()
	{
		MarkAsChanged();
	}
}
