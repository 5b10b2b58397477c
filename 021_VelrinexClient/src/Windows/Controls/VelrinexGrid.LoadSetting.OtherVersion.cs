/*
 * Chooses the design name a VelrinexGrid shows for a server object, then loads that object's
 * settings. When no design name is set yet, LoadSetting picks a lookup path by the current grid
 * type. Detail kinds run the grid's own statement once. Drop-downs and selection kinds try the
 * statement or selection queries first. The rest fall to the object configuration in the
 * connector's cache, backed by a by-name-and-type query and two per-object fallback queries. Each
 * query's Name goes into SelectedDesignName, later steps run only while it is still empty, and a
 * name equal to DefaultDesignName finally triggers ApplyDefaultDesign.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.Cache;

using Velrinex.Client.Common.DataLayer;

using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexGrid.xaml
    /// </summary>
    public partial class VelrinexGrid : UserControl, IDesktopUserControlWithSettings
    {
        /// <summary>
        /// Declared async void, so a caller cannot await it: SelectedDesignName, ConfigTypeString
        /// and the object settings change only after the awaited queries finish, on the
        /// continuation.
        /// </summary>
        private async void LoadSetting(IServerConnector connector, string objectName)
        {
            // A design name set beforehand skips every lookup and LoadObjectSettingsAsync; only
            // the default-design check at the end still runs.
            if (this.SelectedDesignName.Length == 0)
            {
                // Cleared only when the cached configuration supplies the design name, since that
                // path takes its name and type string from the cache instead.
                bool loadObjectSetting = true;
                string sqlStatement = this.ObjectDesignSettingStatement;
                GridType gridType = this.currentGridType;
                IObjectDesignSetting s;

                // Detail kinds keep whatever name this one query returns, even an empty one, with
                // no further fallback.
                if (gridType == GridType.Detail || gridType == GridType.DetailTree || gridType == GridType.DetailList)
                {
                    s = await SQLs.GetObjectDesignSettingAsync(connector, objectName, true, true, sqlStatement);
                    this.SelectedDesignName = s.Name;
                }
                else
                {
                    bool searchFurther = true;

                    // Example: a drop-down whose statement query returns empty but whose selection
                    // query returns a name stops here with that name; if both are empty it goes on
                    // to the configuration path below, because DropDown is not a selection kind.
                    if (gridType == GridType.DropDown)
                    {
                        string designName = (await SQLs.GetObjectDesignSettingAsync(connector, objectName, true, true, sqlStatement)).Name;
                        if (designName != string.Empty)
                        {
                            this.SelectedDesignName = designName;
                            searchFurther = false;
                        }
                        else
                        {
                            designName = (await SQLs.GetObjectDesignSettingAsync(connector, objectName, true, true, SQLs.ObjectDesignSetting_SELECT_By_Name_For_Selection)).Name;
                            if (designName != string.Empty)
                            {
                                this.SelectedDesignName = designName;
                                searchFurther = false;
                            }
                        }
                    }

                    if (searchFurther)
                    {
                        // Selection and MultiSelection first try the selection query and fall back
                        // to the configuration only when that query yields an empty name.
                        bool useConfiguration = this.currentGridType != GridType.Selection && this.currentGridType != GridType.MultiSelection;

                        if (!useConfiguration)
                        {
                            s = await SQLs.GetObjectDesignSettingAsync(connector, objectName, true, true, SQLs.ObjectDesignSetting_SELECT_By_Name_For_Selection);
                            string designName;
                            this.SelectedDesignName = designName = s.Name;
                            useConfiguration = designName.Length <= 0;
                        }

                        if (useConfiguration)
                        {
                            CObjectSetting cObjectSetting;

                            // A cache hit with a non-empty ConfigName wins outright; a hit with an
                            // empty ConfigName and a cache miss both query by name and type
                            // string.
                            if (connector.muxCache.TryGetObjectConfiguration(objectName, out cObjectSetting))
                            {
                                if (cObjectSetting.ConfigName != string.Empty)
                                {
                                    this.SelectedDesignName = cObjectSetting.ConfigName;
                                    this.ConfigTypeString = cObjectSetting.ConfigTypeString;
                                    loadObjectSetting = false;
                                }
                                else
                                {
                                    s = await SQLs.GetObjectDesignSettingAsync(connector, objectName, true, true, SQLs.ObjectDesignSetting_SELECT_By_Name_And_TypeString);
                                    this.SelectedDesignName = s.Name;

                                    if (this.SelectedDesignName == string.Empty)
                                    {
                                        string name = objectName;

                                        // Only these two named objects get an extra fallback
                                        // query; for any other object the empty name stays.
                                        if (name == FirstFallbackObjectName)
                                        {
                                            s = await SQLs.GetObjectDesignSettingAsync(connector, objectName, true, true, SQLs.ObjectDesignSetting_SELECT_First_Fallback);
                                            this.SelectedDesignName = s.Name;
                                        }
                                        else if (name == SecondFallbackObjectName)
                                        {
                                            s = await SQLs.GetObjectDesignSettingAsync(connector, objectName, true, true, SQLs.ObjectDesignSetting_SELECT_Second_Fallback);
                                            this.SelectedDesignName = s.Name;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                s = await SQLs.GetObjectDesignSettingAsync(connector, objectName, true, true, SQLs.ObjectDesignSetting_SELECT_By_Name_And_TypeString);
                                this.SelectedDesignName = s.Name;
                            }
                        }
                    }
                }

                // Runs on every path except the cached-configuration one.
                if (loadObjectSetting)
                {
                    await this.LoadObjectSettingsAsync(connector, objectName);
                }
            }

            // Checked on every call, including when the design name was already set before the
            // call.
            if (this.SelectedDesignName == DefaultDesignName)
            {
                this.ApplyDefaultDesign();
            }
        }
    }
}
