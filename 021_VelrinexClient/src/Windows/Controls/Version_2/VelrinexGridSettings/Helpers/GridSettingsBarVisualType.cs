/*
 * Identifiers for grid settings bar items: buttons for going back to the main menu, saving a
 * design, setting default designs and adding variables, filters, extensions and expression fields,
 * plus the main menu and sub menu.
 */
namespace Velrinex.Client.Windows.Controls.Version_2.VelrinexGridSettings.Helpers
{
    public enum GridSettingsBarVisualType
    {
        ButtonBackToMainMenu,
        ButtonSaveDesign, 
        ButtonNewVariable, 
        ButtonNewFilter,
        ButtonSetAsDefaultDesign,
        ButtonSetAsSelectionDefaultDesign,
        ButtonNewDesktopExtension,
        ButtonNewExpressionField,
        GridMainMenu,
        GridSubMenu
    }
}
