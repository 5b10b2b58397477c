/*
 * Contract for a control placed in the form designer: a Properties object, visibility, size
 * limits, four anchors, tab order settings and an InitalizeProperties method.
 */
namespace Velrinex.Forms
{
	public interface IFormDesignerControl
	{
		FormDesignerControlProperties Properties { get; set; }

		bool Visible { get; set; }

		double Width { get; set; }
		double Height { get; set; }
		double MinWidth { get; set; }
		double MinHeight { get; set; }
		double MaxWidth { get; set; }
		double MaxHeight { get; set; }
		bool AnchorLeft { get; set; }
		bool AnchorRight { get; set; }
		bool AnchorTop { get; set; }
		bool AnchorBottom { get; set; }

		int TabIndex { get; set; }
		bool TabStop { get; set; }
		bool NoTabStop { get; set; }


		void InitalizeProperties();
	}
}
