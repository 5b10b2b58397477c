/*
 * String constants for the form designer, split into control group names and default property
 * names. Each constant's value equals its own identifier, so a name can be stored or compared as
 * plain text.
 */
namespace Velrinex.Forms
{
	/// <summary>
	/// Because these are const, their values are compiled into every assembly that reads them, so
	/// changing one means rebuilding those callers.
	/// </summary>
	public static class FormDesignerControlGroups
	{
		public const string Default = "Default";
		public const string Inputfield = "Inputfield";
		public const string Label = "Label";
		public const string Helpline = "Helpline";
	}

	/// <summary>
	/// Fourteen of these names match properties of IFormDesignerControl. Background, Foreground,
	/// FontName, FontSize, FontBold, FontItalic, Left and Top have no matching property there.
	/// </summary>
	public static class FormDesignerDefaultProperties
	{
		public const string AnchorBottom = "AnchorBottom";
		public const string AnchorLeft = "AnchorLeft";
		public const string AnchorRight = "AnchorRight";
		public const string AnchorTop = "AnchorTop";
		public const string Background = "Background";
		public const string FontBold = "FontBold";
		public const string FontItalic = "FontItalic";
		public const string FontName = "FontName";
		public const string FontSize = "FontSize";
		public const string Foreground = "Foreground";
		public const string Height = "Height";
		public const string Left = "Left";
		public const string MinHeight = "MinHeight";
		public const string MinWidth = "MinWidth";
		public const string MaxWidth = "MaxWidth";
		public const string MaxHeight = "MaxHeight";
		public const string NoTabStop = "NoTabStop";
		public const string TabIndex = "TabIndex";
		public const string TabStop = "TabStop";
		public const string Top = "Top";
		public const string Visible = "Visible";
		public const string Width = "Width";
	}
}
