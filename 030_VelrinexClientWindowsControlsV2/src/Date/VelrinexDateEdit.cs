/*
 * Declares a DevExpress popup editor that turns off applying the popup size and has an empty
 * constructor.
 */
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.ControlsV2.Date
{
    class VelrinexDateEdit : PopupBaseEdit
    {
        protected override bool ShouldApplyPopupSize => false;

        public VelrinexDateEdit()
        {
           
        }
    }
}
