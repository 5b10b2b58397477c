/*
 * Holds a named method call with its data as text, and converts to and from MethodCallParams. Only
 * Name and Data take part in those conversions and in ToString. SessionGUID is set separately and
 * is not carried across.
 */
using System;
using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Common.Json
{
    /// <summary>
    /// Summary description for JsonMethod
    /// </summary>
    public class JsonMethod
    {
        private string sessionGUID;
        private string name;
        private string data;
        public JsonMethod(string name, string data)
        {
            this.Name = name;
            this.Data = data;
        }
        public string SessionGUID
        {
            get
            {
                return this.sessionGUID;
            }
            set
            {
                this.sessionGUID = value;
            }
        }
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }
        public string Data
        {
            get
            {
                return this.data;
            }
            set
            {
                this.data = value;
            }
        }
        /// <summary>
        /// For a name Load and data {} this gives Load and {} on two lines, split by the platform's
        /// newline.
        /// </summary>
        public override string ToString()
        {
            return Name + Environment.NewLine + Data;
        }
        public MethodCallParams ToMethodCallParams()
        {
            return new MethodCallParams(Name, Data);
        }
        /// <summary>
        /// The returned object's SessionGUID is null until a caller sets it.
        /// </summary>
        public static JsonMethod FromMethodCallParams(MethodCallParams methodParams)
        {
            return new JsonMethod(methodParams.Name, methodParams.Data);
        }
    }
}
