/*
 * Holds the options for opening a generic report: whether to run it right after it opens, and
 * default variable values keyed by name, which are filled by handing in a variable list.
 */
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using System.Collections.Generic;
using System.Linq;

namespace Velrinex.Client.Common.Dashboard.BusinessLogicLayer.ViewModels.Report
{
    public class GenericReportOptions
    {
        #region Fields

        private bool executeAfterOpened;

        private Dictionary<string, object> defaultValues;

        #endregion

        #region Properties

        public bool ExecuteAfterOpened
        {
            get
            {
                return this.executeAfterOpened;
            }

            set
            {
                this.executeAfterOpened = value;
            }
        }

        /// <summary>
        /// Write-only: each set rebuilds DefaultValues from each variable's Name and Value; a null
        /// list sets DefaultValues to null, and two variables with the same name make ToDictionary
        /// throw an ArgumentException.
        /// </summary>
        public List<VariableModel> DefaultVariableValues
        {
            set
            {
                this.DefaultValues = value?.ToDictionary(v => v.Name, v => v.Value);
            }
        }

        public Dictionary<string, object> DefaultValues
        {
            get
            {
                return this.defaultValues;
            }

            private set
            {
                this.defaultValues = value;
            }
        }

        #endregion

        /// <summary>
        /// Whether the options changed since the report last ran; whoever changes them sets it.
        /// </summary>
        public bool IsModified { get; set; }
    }
}
