/*
 * Holds the settings of one print job: identifying and descriptive strings, a per-record flag,
 * three untyped slots for stored print-setting data, and a file name reached through a method pair
 * instead of a property. No setter checks its input, so null and empty values are kept as given.
 */
namespace PrintJobModels
{
    internal class PrintJob
    {
        #region GUID

        /// <summary>
        /// Key that PrintJobList.FindByGuid compares against with an exact string match.
        /// </summary>
        private string guid;

        public string GUID
        {
            get
            {
                return guid;
            }

            set
            {
                guid = value;
            }
        }
        #endregion

        #region Name

        private string name;

        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
            }
        }

        #endregion

        #region ObjectName

        private string objectName;

        public string ObjectName
        {
            get
            {
                return objectName;
            }

            set
            {
                objectName = value;
            }
        }

        #endregion

        #region Value

        private string value;

        public string Value
        {
            get
            {
                // The field must be qualified with this here because the name value alone refers
                // to the field, and in the setter it refers to the implicit parameter.
                return this.value;
            }

            set
            {
                this.value = value;
            }
        }

        #endregion

        #region NewPrintJobAfterEveryRecord

        /// <summary>
        /// Defaults to false until a caller sets it.
        /// </summary>
        private bool newPrintJobAfterEveryRecord;

        public bool NewPrintJobAfterEveryRecord
        {
            get
            {
                return newPrintJobAfterEveryRecord;
            }

            set
            {
                newPrintJobAfterEveryRecord = value;
            }
        }

        #endregion

        #region Parameters

        /// <summary>
        /// The design's parameters as the print setting stores them (its translation field).
        /// </summary>
        public object Parameters { get; set; }

        /// <summary>
        /// The print setting's journey field, as stored.
        /// </summary>
        public object PrintJourney { get; set; }

        /// <summary>
        /// The print setting's parameter field, resolved by the connector.
        /// </summary>
        public object Parameter { get; set; }

        #endregion

        #region FileName

        private string fileName;

        /// <summary>
        /// The file name has no property; it is read and written only through these two methods, so
        /// property-based code does not see it.
        /// </summary>
        public string GetFileName()
        {
            return fileName;
        }

        public void SetFileName(string value)
        {
            fileName = value;
        }

        #endregion
    }
}
