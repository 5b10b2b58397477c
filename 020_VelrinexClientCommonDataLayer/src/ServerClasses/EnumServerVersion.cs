using System;

namespace Velrinex.Client.Common.DataLayer.ServerClasses
{
    /// <summary>
    /// The enumeration that represents Server Version. This class is used as .Net wrapper around Enum data type.
    /// </summary>    
    public class EnumServerVersion
    {
        
        /// <summary>
        /// Plain string constants, so callers compare the text rather than an enum value.
        /// </summary>
        public const string V1 = "V1";
        
        public const string V2 = "V2";

        public EnumServerVersion() { }
       
    }
}
