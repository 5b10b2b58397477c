/*
 * Carries the data for an additional-fields event: an object name, label and design flags, and a
 * cFields set given at construction. After construction, the Handled flag and a list of label
 * quantities can be read or changed. LabelQuantity is a plain record of a count plus identifier,
 * color and size strings, and the event can hold a list of them.
 */
using System;
using Velrinex.Client.Common.Logging;
using System.Collections.Generic;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Basics.Printing;

public partial class VelrinexListLabel : IDisposable
{
    public partial class EventListLabelGetAdditionalFields
    {
        public bool BLabel
        {
            get => bLabel;
            set => bLabel = value;
        }

        public bool BDesign
        {
            get => bDesign;
            set => bDesign = value;
        }

        public cFields AdditionalFields
        {
            get => additionalFields;
            set => additionalFields = value;
        }

        public bool Handled
        {
            get => handledFlag;
            set => handledFlag = value;
        }

        public List<LabelQuantity> LabelQuantities
        {
            get => labelQuantities;
            set => labelQuantities = value;
        }

        /// <summary>
        /// Handled is reset to false on every construction, while LabelQuantities is not assigned
        /// here and keeps its backing field's value.
        /// </summary>
        public EventListLabelGetAdditionalFields(string objectName, bool blabel, bool bDesign, cFields additionalFields)
        {
            Handled = false;
            ObjectName = objectName;
            BLabel = blabel;
            BDesign = bDesign;
            AdditionalFields = additionalFields;
        }
    }

    /// <summary>
    /// Until set, Quantity defaults to 0 and GUID, Color and Size default to null, since the fields
    /// have no initializers.
    /// </summary>
    public class LabelQuantity
    {
        private int quantityValue;
        private string guidValue;

        private string colorValue;

        private string sizeValue;

        public int Quantity
        {
            get => quantityValue;
            set => quantityValue = value;
        }

        public string GUID
        {
            get => guidValue;
            set => guidValue = value;
        }

        public string Color
        {
            get => colorValue;
            set => colorValue = value;
        }

        public string Size
        {
            get => sizeValue;
            set => sizeValue = value;
        }
    }

}
