/*
 * Maps six multi-binding values to Visible or Collapsed for an email or document command.
 * values[0] selects the command, values[1] gives the kind of active UI element, and values[3] to
 * values[5] are boolean flags. Four derived booleans classify the active element, and each
 * command's case combines them. Some command types throw rather than return a visibility, and back
 * conversion is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Velrinex.Client.Windows.Controls.Helpers;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls.Desktop.Helpers.Converters.EmailAndDocumentVisibility
{
    public class EmailAndDocumentVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Exactly six values are required; any other count reaches the ArgumentException at
            // the end. Each slot is cast directly, so a wrong type there throws.
            if (values.Length == 6)
            {
                var currentDesktopVisualType = (DesktopVisualType)values[0];
                var activeUiElementType = (ActiveUiElementType)values[1];
                string pluginName = (string)values[2];

                bool isPinned = (bool)values[3];
                bool isObjectDataNeither = (bool)values[4];
                bool isEmailActive = (bool)values[5];

                bool gridAllowed = (activeUiElementType == ActiveUiElementType.Grid) || (activeUiElementType == ActiveUiElementType.DetailViewEx);
                // Email context needs both an Email element and isObjectDataNeither. An Email
                // element with that flag false leaves emailAllowed false, so NewEmail stays
                // Visible.
                bool emailAllowed = ((activeUiElementType == ActiveUiElementType.Email) && isObjectDataNeither);
                bool xpsAllowed = (activeUiElementType == ActiveUiElementType.XpsViewer);
                bool llAllowed = (activeUiElementType == ActiveUiElementType.LlViewer);

                bool allow = false;
                switch (currentDesktopVisualType)
                {
                    case DesktopVisualType.NewEmail:
                        allow = !emailAllowed && !xpsAllowed;
                        break;
                    case DesktopVisualType.SendEmail:
                        allow = emailAllowed;

                        break;
                    case DesktopVisualType.SendDocumentAsEmail:
                        // Grid, DetailViewEx or a pinned view allows sending unless the email
                        // context holds, which can only happen in the pinned case. Otherwise the
                        // element must be an LlViewer or XpsViewer, which already rules out the
                        // email context.
                        if ((gridAllowed) || (isPinned))
                        {
                            allow = !emailAllowed;
                        }
                        else
                        {
                            allow = !emailAllowed && (llAllowed || xpsAllowed);
                        }

                        break;
                    case DesktopVisualType.AttachFile:
                        allow = emailAllowed;

                        break;
                    case DesktopVisualType.AttachDocument:
                        allow = emailAllowed;

                        break;
                    case DesktopVisualType.SelectAll:
                        // SelectAll and CopyToClipboard throw NotSupportedException, like an
                        // unlisted type, instead of producing a visibility.
                        throw new NotSupportedException();
                    case DesktopVisualType.CopyToClipboard:
                        throw new NotSupportedException();
                    case DesktopVisualType.ExportExcel:
                        // Export, preview, print, print design and pin share one rule:
                        // isEmailActive must be true and the element must be neither in email
                        // context nor an XpsViewer. For example, a Grid with isEmailActive true
                        // gives Visible.
                        allow = isEmailActive && !emailAllowed && !xpsAllowed;

                        break;
                    case DesktopVisualType.Preview:
                        allow = isEmailActive && !emailAllowed && !xpsAllowed;

                        break;
                    case DesktopVisualType.Print:
                        allow = isEmailActive && !emailAllowed && !xpsAllowed;

                        break;
                    case DesktopVisualType.PrintDesign:
                        allow = isEmailActive && !emailAllowed && !xpsAllowed;

                        break;
                    case DesktopVisualType.Pin:
                        allow = isEmailActive && !emailAllowed && !xpsAllowed;

                        break;
                    case DesktopVisualType.Actions:
                        // With isEmailActive false the Actions item stays Collapsed, since allow
                        // keeps its initial false. With it true and outside email context, the
                        // item is Visible for every element except XpsViewer.
                        if (isEmailActive)
                        {
                            if (emailAllowed)
                            {
                                allow = (activeUiElementType == ActiveUiElementType.DesktopMenu) ||
                                        (activeUiElementType == ActiveUiElementType.Dashboard);
                            }
                            else
                            {
                                allow = !xpsAllowed;
                            }
                        }

                        break;
                    default:
                        throw new NotSupportedException();
                }

                return (allow) ? Visibility.Visible : Visibility.Collapsed;
            }

            throw new ArgumentException("DisplayVisibilityConverter: check MultiBinding --> invalid params");
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
