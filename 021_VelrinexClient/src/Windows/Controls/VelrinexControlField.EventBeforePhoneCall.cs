/*
 * Nests two plain data classes in the control: one bundles the desktop, object name and GUID,
 * field name and phone number with a mutable Handled flag, and one pairs a property name with an
 * untyped value.
 */
using System;
using System.Windows.Controls;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Forms;

namespace Velrinex.Client.Windows.Controls
{
	/// <summary>
	/// Interaktionslogik für VelrinexControlField.xaml
	/// </summary>
	public partial class VelrinexControlField : UserControl, IFormDesignerControl, IFormDesignerControlWithFont, IDisposable, ITransversableElement, IFocusableElement
	{
		/// <summary>
		/// Every field has a public getter and setter, so code that receives an instance can change
		/// any value, including Handled.
		/// </summary>
		[UsedByPlugins]
		public class EventBeforePhoneCall
		{
			private VelrinexDesktop desktop;
			private bool handled;
			private string phoneNumber;
			private string objectName;
			private string fieldName;
			private string objectGuid;
			
			public VelrinexDesktop Desktop {
				get { return desktop; }
				set { desktop = value; }
			}
			
			public bool Handled
			{
				get { return handled; }
				set { handled = value; }
			}
			
			public string PhoneNumber {
				get { return phoneNumber; }
				set { phoneNumber = value; }
			}
			
			public string ObjectName {
				get { return objectName; }
				set { objectName = value; }
			}
			
			public string FieldName {
				get { return fieldName; }
				set { fieldName = value; }
			}
			
			public string ObjectGUID {
				get { return objectGuid; }
				set { objectGuid = value; }
			}
			
			/// <summary>
			/// The parameter order differs from the property order: objectName and objectGuid come
			/// before fieldName and phoneNumber. Handled always starts false.
			/// </summary>
			public EventBeforePhoneCall(VelrinexDesktop desktop, string objectName, string objectGuid, string fieldName, string phoneNumber)
			{
				Desktop = desktop;
				PhoneNumber = phoneNumber;

				ObjectName = objectName;
				ObjectGUID = objectGuid;
				FieldName = fieldName;
				Handled = false;
			}
		}

		/// <summary>
		/// Value is typed object, so it can hold any type or null; Name is not checked here.
		/// </summary>
		public class CSetProperty
		{
			public string Name { get; set; }
			public object Value { get; set; }
		}
	}
}
