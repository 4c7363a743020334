// Stand-in for NGUI's UIWidget: the base of labels and sprites (colour and a "needs redraw" mark, no drawing).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] protected Color mColor = Color.white;
	protected bool mChanged = true;

	// Tint of the widget.
	public Color color
	{
		get { return mColor; }
		set
		{
			if (mColor != value)
			{
				mColor = value;
				mChanged = true;
			}
		}
	}

	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; color = c; }
	}

	// True until the widget has been "drawn" at the end of the frame.
	public bool hasChanged { get { return mChanged; } }

	// Asks for the widget to be rebuilt on the next draw.
	public virtual void MarkAsChanged()
	{
		mChanged = true;
	}

	// The stand-in draws nothing: LateUpdate just clears the mark, as NGUI's panel does after a rebuild.
	protected virtual void LateUpdate()
	{
		mChanged = false;
	}
}
