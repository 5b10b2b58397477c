namespace Velrinex.Client.Windows.Basics
{
    using RestSharp;

    /// <summary>
    /// Definiert die Parameter für den jeweiligen Rest-Request
    /// </summary>
    public class RestParameter
    {
        #region Constructors
        /// <inheritdoc />
        public RestParameter()
        {
        }
        #endregion

        #region Methods
        #endregion

        #region InnerTypes
        #endregion

        #region Fields
        #endregion

        #region Properties

        /// <summary>
        /// The Name of the Parameter
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The Value ot the Parameter
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// The type of the Parameter
        /// </summary>
        public ParameterType Type { get; set; }

        #endregion

        #region Ctor
        #endregion

        #region Operations

        #endregion

        #region Actions
        #endregion

        #region StaticMethods
        #endregion
    }
}
