/*
 * The nested column wrapper exposes font and colour settings for one DevExpress grid column, kept
 * as setters of a Style that targets LightweightCellEditor. Each getter reads the matching setter
 * from the column's current Style, and the four font getters fall back to the owning
 * VelrinexGrid's font when the column has no Style. Each property setter rebuilds the whole Style
 * from the new value plus the current values of the other five properties, so changing one keeps
 * the rest. Every member except Dispose relies on both wrapped references being set.
 */
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Helpers;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections;
using DevExpress.Xpf.Grid;
using System.Threading;
using t = System.Threading.Thread;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using System.Data;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : System.Windows.Controls.UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        public partial class VelrinexGridColumn
        {
            public FontFamily FontFamily
            {
                get
                {
                    // With no Style yet, the column shows the grid's own font, so that value is
                    // reported.
                    if (this.GridColumn.Style == null)
                    {
                        return this.Grid.FontFamily;
                    }
                    // The as-cast gives null when the Style has no FontFamily setter or holds
                    // another type.
                    return this.GetSetterValue(System.Windows.Documents.TextElement.FontFamilyProperty) as FontFamily;
                }
                // The other five values are read from the old Style before ApplyStyleSetters
                // replaces it. For example, setting FontSize to 14 on a column without a Style
                // takes family, weight and style from the grid, and null for both brushes.
                set => this.ApplyStyleSetters(value, this.FontSize, this.FontWeight, this.FontStyle, this.Foreground, this.Background);
            }

            public double FontSize
            {
                get
                {
                    if (this.GridColumn.Style == null)
                    {
                        return this.Grid.FontSize;
                    }
                    return Convert.ToDouble(this.GetSetterValue(System.Windows.Documents.TextElement.FontSizeProperty));
                }
                set => this.ApplyStyleSetters(this.FontFamily, value, this.FontWeight, this.FontStyle, this.Foreground, this.Background);
            }

            public FontWeight FontWeight
            {
                get
                {
                    if (this.GridColumn.Style == null)
                    {
                        return this.Grid.FontWeight;
                    }
                    // Unboxing needs a FontWeight value in the Style; a missing setter yields
                    // null, which cannot be unboxed to this struct and throws.
                    return (FontWeight)this.GetSetterValue(System.Windows.Documents.TextElement.FontWeightProperty);
                }
                set => this.ApplyStyleSetters(this.FontFamily, this.FontSize, value, this.FontStyle, this.Foreground, this.Background);
            }

            public FontStyle FontStyle
            {
                get
                {
                    if (this.GridColumn.Style == null)
                    {
                        return this.Grid.FontStyle;
                    }
                    // Like FontWeight, this unboxing needs a FontStyle setter to be present in the
                    // Style.
                    return (FontStyle)this.GetSetterValue(System.Windows.Documents.TextElement.FontStyleProperty);
                }
                set => this.ApplyStyleSetters(this.FontFamily, this.FontSize, this.FontWeight, value, this.Foreground, this.Background);
            }

            public Brush Foreground
            {
                // Unlike the font properties, there is no grid fallback, so this is null when the
                // column has no Style or no Foreground setter.
                get => this.GetSetterValue(System.Windows.Documents.TextElement.ForegroundProperty) as Brush;
                set => this.ApplyStyleSetters(this.FontFamily, this.FontSize, this.FontWeight, this.FontStyle, value, this.Background);
            }

            public Brush Background
            {
                // Also null without a Style or a Background setter.
                get => this.GetSetterValue(System.Windows.Documents.TextElement.BackgroundProperty) as Brush;
                set => this.ApplyStyleSetters(this.FontFamily, this.FontSize, this.FontWeight, this.FontStyle, this.Foreground, value);
            }


            private DevExpress.Xpf.Grid.GridColumn GridColumn
            {
                get => this.gridColumn;
                set => this.gridColumn = value;
            }

            private VelrinexGrid Grid
            {
                get => this._grid;
                set => this._grid = value;
            }

            /// <summary>
            /// Wraps one DevExpress column together with the VelrinexGrid that supplies its
            /// fallback font settings. Both references are needed until Dispose.
            /// </summary>
            public VelrinexGridColumn(DevExpress.Xpf.Grid.GridColumn gridColumn, VelrinexGrid grid)
            {
                this.GridColumn = gridColumn;
                this.Grid = grid;
            }

            /// <summary>Gives the wrapped DevExpress column, for callers that walk the grid's columns as GridColumn.</summary>
            public static explicit operator DevExpress.Xpf.Grid.GridColumn(VelrinexGridColumn column) => column.GridColumn;

            public void Dispose()
            {
                // Once the references are cleared, any property access on this wrapper
                // dereferences null.
                this.Grid = null;
                this.GridColumn = null;
            }

            private void ApplyStyleSetters(FontFamily fontFamily, double fontSize, FontWeight fontWeight, FontStyle fontStyle, Brush fontColor, Brush background)
            {
                // A fresh Style is built on each change because a WPF Style that is in use is
                // sealed and its Setters cannot be edited. All six setters are always added, even
                // when a brush is null.
                this.GridColumn.Style = new Style(typeof(DevExpress.Xpf.Grid.LightweightCellEditor));
                this.GridColumn.Style.Setters.Add(new Setter(System.Windows.Documents.TextElement.FontFamilyProperty, fontFamily));
                this.GridColumn.Style.Setters.Add(new Setter(System.Windows.Documents.TextElement.FontSizeProperty, fontSize));
                this.GridColumn.Style.Setters.Add(new Setter(System.Windows.Documents.TextElement.FontWeightProperty, fontWeight));
                this.GridColumn.Style.Setters.Add(new Setter(System.Windows.Documents.TextElement.FontStyleProperty, fontStyle));
                this.GridColumn.Style.Setters.Add(new Setter(System.Windows.Documents.TextElement.ForegroundProperty, fontColor));
                this.GridColumn.Style.Setters.Add(new Setter(System.Windows.Documents.TextElement.BackgroundProperty, background));
            }

            private object GetSetterValue(DependencyProperty dependencyProperty)
            {
                if (this.GridColumn.Style == null)
                {
                    return null;
                }
                // Setters are matched by the DependencyProperty instance itself. Only Setter
                // entries are expected in the collection, because Cast throws on any other
                // SetterBase.
                IEnumerable<Setter> setters = this.GridColumn.Style.Setters.Cast<Setter>().Where(setter => setter.Property == dependencyProperty);
                // The first match wins, and no match gives null, which each getter then handles in
                // its own way.
                return setters.Select(setter => setter.Value).FirstOrDefault();
            }
        }
    }
}
