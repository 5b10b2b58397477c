/*
 * Decodes a brush string made of a fixed prefix followed by Base64-encoded UTF-8 XML, and parses
 * the result into RootXml. It exposes the root's direct children as a list of gradient stops. The
 * constructor never throws. Any failure while decoding or parsing is logged as a warning and
 * leaves IsValid false. In that case _gradientStopsProperty is never assigned, so GradientStops
 * should only be read after checking IsValid.
 */
using System;
using System.Text;
using System.Xml.Linq;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Parsing.Collections;
using Velrinex.Client.Common.Parsing.ConcreteParsers.Base;
using Velrinex.Client.Common.Parsing.ConcreteParsers.Brushes.GradientStop;
using Velrinex.Client.Common.Parsing.Converters;
using Velrinex.Client.Common.Parsing.PropertyWrappers;

namespace Velrinex.Client.Common.Parsing.ConcreteParsers.Brushes
{
    public class LinearGradientBrushXml : XElementContainerBase
    {
        #region Fields

        private XElementProperty<XElementList<GradientStopXml>> _gradientStopsProperty;

        #endregion

        #region Constructor

        public LinearGradientBrushXml(string dxBrushRawStr)
        {
            // IsValid starts false, and only the last statement of the try block sets it to true.
            // An early return or any exception therefore leaves it false.
            IsValid = false;

            try
            {
                DxBrushRawStr = dxBrushRawStr;
                // This keeps Substring from throwing on input shorter than the prefix. The prefix
                // characters themselves are not compared; the first DxBrushPrefix.Length
                // characters are dropped whatever they are.
                if (DxBrushPrefix.Length > DxBrushRawStr.Length)
                    return;

                // The prefix is 11 characters long, so a raw string of length 15 keeps its last 4
                // characters as the Base64 payload.
                var base64EncodedStr = DxBrushRawStr.Substring(DxBrushPrefix.Length, DxBrushRawStr.Length - DxBrushPrefix.Length);
                // Invalid Base64 throws a FormatException here, and malformed XML throws an
                // XmlException two lines below. Both are caught below, as is the exception from a
                // null raw string.
                var data = Convert.FromBase64String(base64EncodedStr);
                var decodedString = Encoding.UTF8.GetString(data, 0, data.Length);
                RootXml = XElement.Parse(decodedString);

                // The root element itself is the container, so its direct children are the stops.
                _gradientStopsProperty = new XElementProperty<XElementList<GradientStopXml>>(RootXml, null, XElementConverters.GetListOfChildren<GradientStopXml>()) { UseContainerAsWrapper = true };
                IsValid = true;
            }
            catch (Exception e)
            {
                Log.Warn(this, e);
            }
        }

        #endregion

        #region Properties

        public const string DxBrushPrefix = @"~Xtra#Brush";

        public string DxBrushRawStr { get; private set; }

        public bool IsValid { get; private set; }

        #endregion

        /// <summary>
        /// This only works after a successful parse, because the backing wrapper is created only on
        /// that path.
        /// </summary>
        public XElementList<GradientStopXml> GradientStops
        {
            get => _gradientStopsProperty.Value;
            set => _gradientStopsProperty.Value = value;
        }
    }
}
