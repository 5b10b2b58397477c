/*
 * Wraps the View element of a grid layout, which the caller passes in as an XElement, and exposes
 * three of its children as typed properties. The constructor binds one LayoutSettingsXmlProperty
 * per child to RootXml, giving each a child name, a converter and a default value. Every public
 * getter and setter then goes through that wrapper's Value, so the class keeps no separate copies
 * of the values. The wrappers are built in the constructor rather than in field initializers
 * because they need RootXml from the base, which C# field initializers cannot reference.
 */
using Velrinex.Client.Common.Parsing.Collections;
using Velrinex.Client.Common.Parsing.Converters;
using Velrinex.Client.Common.Parsing.ConcreteParsers.Base;
using Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.View.FormatConditions;
using Velrinex.Client.Common.Parsing.PropertyWrappers;
using Velrinex.Client.Common.Utils;
using System;
using System.Xml.Linq;


namespace Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.View
{
    public class ViewXml : XElementContainerBase
    {
        ///ctor
        public ViewXml(XElement rootXml) : base(rootXml)
        {
            // To avoid "virtual" fun call in the ctor (https://resharper-support.jetbrains.com/hc/en-us/articles/360001912419)

            ShowGroupPanelXmlProperty = new LayoutSettingsXmlProperty<Boolean>(RootXml, "ShowGroupPanel", DefaultConverters.ConvertBoolSafe(false), default(Boolean));
            FormatConditionsXmlProperty = new LayoutSettingsXmlProperty<XElementList<FormatConditionXml>>(RootXml, "FormatConditions", XElementConverters.GetListOfChildren<FormatConditionXml>(), default(XElementList<FormatConditionXml>));
            // The child name comes from nameof, so renaming the ColumnChooserState property also
            // changes the element name given to its wrapper.
            ColumnChooserStateXmlProperty = new LayoutSettingsXmlProperty<Object>(RootXml, nameof(ColumnChooserState), CalcColumnChooserState, default(Object));
        }

        #region Props
        // <ShowGroupPanel>False</ShowGroupPanel>
        private readonly LayoutSettingsXmlProperty<Boolean> ShowGroupPanelXmlProperty;

        // <FormatConditions>
        private readonly LayoutSettingsXmlProperty<XElementList<FormatConditionXml>> FormatConditionsXmlProperty;

        // <ColumnChooserState/>
        private readonly LayoutSettingsXmlProperty<Object> ColumnChooserStateXmlProperty;
       

        public XElementList<FormatConditionXml> FormatConditions
        {
            get => FormatConditionsXmlProperty.Value;
            set => FormatConditionsXmlProperty.Value = value;
        }

        /// <summary>
        /// On / Off switch of the group panel
        /// </summary>
        public Boolean ShowGroupPanel
        {
            // The constructor passes false both to ConvertBoolSafe and as the default value, so
            // every value this wrapper is given falls back to false.
            get => ShowGroupPanelXmlProperty.Value;
            set
            {
                ShowGroupPanelXmlProperty.Value = value;
            }
        }

        /// <summary>
        /// Column chooser state (not implemented)
        /// </summary>
        public Object ColumnChooserState
        {
            get => ColumnChooserStateXmlProperty.Value;
            set
            {
                ColumnChooserStateXmlProperty.Value = value;
            }
        }

        private Object CalcColumnChooserState(XElement value) =>
            throw new UnimplementedException(this);
        #endregion

    } // Class
} // NameSpace
