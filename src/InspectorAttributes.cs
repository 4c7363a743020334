using UnityEngine;
using System;

/// <summary>
/// Inspector decorations: a titled comment above a field, a label with its help text, and a colour
/// for a field. They only describe the fields to the editor; the game never reads them.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class CommentAttribute : PropertyAttribute
{
	public readonly string title;
	public readonly string text;
	public readonly string color;
	public readonly int space;

	public CommentAttribute(string title, string text, string color, int space)
	{
		this.title = title;
		this.text = text;
		this.color = color;
		this.space = space;
	}
}

[AttributeUsage(AttributeTargets.Field)]
public class LabelAttribute : PropertyAttribute
{
	public readonly string label;
	public readonly string tooltip;
	public readonly string color;
	public readonly bool bold;

	public LabelAttribute(string label, string tooltip) : this(label, tooltip, "Color.black", false) { }

	public LabelAttribute(string label, string tooltip, string color, bool bold)
	{
		this.label = label;
		this.tooltip = tooltip;
		this.color = color;
		this.bold = bold;
	}
}

[AttributeUsage(AttributeTargets.Field)]
public class ColorizeAttribute : PropertyAttribute
{
	public readonly string color;
	public readonly bool bold;

	public ColorizeAttribute(string color, bool bold)
	{
		this.color = color;
		this.bold = bold;
	}
}
