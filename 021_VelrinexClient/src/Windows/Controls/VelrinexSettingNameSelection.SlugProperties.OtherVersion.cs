/*
 * Lets the user pick a setting for an asset and create new settings from a name prompt. Changing
 * SelectedAssetSlug calls LoadSettings, and changing SelectedSettingSlug calls
 * ApplySelectedSetting. The save handler prompts for a slug and saves a new SettingObjectModel
 * only if no SettingObject row already has that slug. It then updates the selected slug, forces a
 * reload and selects the new item by its GUID.
 */
using Velrinex.Client.Controls.Dashboard.Models;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexSettingNameSelection.xaml
    /// </summary>
    public partial class VelrinexSettingNameSelection : UserControl
    {
        /// <summary>
        /// Defaults to null. WPF runs the change callback only when the stored value actually
        /// changes, so assigning the same slug again does not reapply it.
        /// </summary>
        public static readonly DependencyProperty SelectedSettingSlugProperty =
            DependencyProperty.Register("SelectedSettingSlug", typeof(string), typeof(VelrinexSettingNameSelection), new PropertyMetadata(null, OnSelectedSettingSlugChange));
        public string SelectedSettingSlug
        {
            get { return (string)GetValue(SelectedSettingSlugProperty); }
            set { SetValue(SelectedSettingSlugProperty, value); }
        }
        public static readonly DependencyProperty SelectedAssetSlugProperty =
            DependencyProperty.Register("SelectedAssetSlug", typeof(string), typeof(VelrinexSettingNameSelection), new PropertyMetadata(null, OnSelectedAssetSlugChange));
        public string SelectedAssetSlug
        {
            get { return (string)GetValue(SelectedAssetSlugProperty); }
            set { SetValue(SelectedAssetSlugProperty, value); }
        }
        public bool ShowType
        {
            // Index 2 is the third column of lstSettings, so the columns must exist before this
            // property is read or set.
            get { return lstSettings.Columns[2].Visible; }
            set { lstSettings.Columns[2].Visible = value; }
        }

        public VelrinexSettingNameSelection()
        {
            InitializeComponent();
        }

        public void Remove()
        {
            lstSettings.Remove();
        }

        /// <summary>
        /// The callback is static, so it recovers the control from d. It ignores e, which lets the
        /// save handler call it directly with empty arguments.
        /// </summary>
        private static void OnSelectedAssetSlugChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var inst = d as VelrinexSettingNameSelection;
            if (inst != null)
            {
                inst.LoadSettings();
            }
        }

        private static void OnSelectedSettingSlugChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var inst = d as VelrinexSettingNameSelection;
            if (inst != null)
            {
                inst.ApplySelectedSetting();
            }
        }

        private async void cmdAdded_Save_Click(object sender, MouseButtonEventArgs e)
        {
            if (!string.IsNullOrEmpty(SelectedAssetSlug))
            {
                var ls = new SettingObjectModel();
                // The callback copies the entered text into the new model's slug. The returned
                // string is checked on its own below.
                string slug = await new WindowTextInput().ShowWindow("New Name", "Waehlen Sie einen Parameter-Slug", null, (value) =>
                  ls.slug = value);
                if (!string.IsNullOrEmpty(slug))
                {
                    var query = new VelrinexQueryProvider("SettingObject")
                                .WhereQuery(VelrinexQueryProvider.ConditionType.And, new cField
                                {
                                    FieldName = "slug",
                                    FieldValue = slug
                                });
                    var dt = await query.ExecuteQueryAsync<VelrinexQueryProvider.SettingObjectTable>();
                    // Saves only when no existing row matches the slug. If the slug is a
                    // duplicate, nothing is saved and no message is shown.
                    if (dt.Rows.Count <= 0)
                    {
                        ls.Save();
                        SelectedSettingSlug = ls.SettingSlug;
                        // The asset slug has not changed, so its property callback would not fire.
                        // Calling the handler directly reloads the list so it includes the new
                        // setting.
                        OnSelectedAssetSlugChange(this, new DependencyPropertyChangedEventArgs());
                        // Runs after the reload so that the new GUID exists in the list when it is
                        // selected.
                        lstSettings.SelectedItemValue = ls.GUID;
                    }
                }
            }
            else
            {
                MessageBox.Show("Kein Geräteobjekt gewählt.", "Fehler!", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
