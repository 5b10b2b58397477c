namespace Velrinex.Types {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class SetResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Velrinex.Types.SetResources", typeof(SetResources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
        
        internal static string AdditionalRow => ResourceManager.GetString("AdditionalRow", resourceCulture);
        internal static string AssetAccounting => ResourceManager.GetString("AssetAccounting", resourceCulture);
        internal static string FinancialAccounting => ResourceManager.GetString("FinancialAccounting", resourceCulture);
        internal static string Gross => ResourceManager.GetString("Gross", resourceCulture);
        internal static string IncreaseInStockFinancialAccounting => ResourceManager.GetString("IncreaseInStockFinancialAccounting", resourceCulture);
        internal static string IncreaseInStockMaterial => ResourceManager.GetString("IncreaseInStockMaterial", resourceCulture);
        internal static string MainRow => ResourceManager.GetString("MainRow", resourceCulture);
        internal static string MaterialAccounting => ResourceManager.GetString("MaterialAccounting", resourceCulture);
        internal static string Net => ResourceManager.GetString("Net", resourceCulture);
        internal static string OrderOrderQuantity => ResourceManager.GetString("OrderOrderQuantity", resourceCulture);
        internal static string PersonalAccounting => ResourceManager.GetString("PersonalAccounting", resourceCulture);
        internal static string RestockToMaximumLevel => ResourceManager.GetString("RestockToMaximumLevel", resourceCulture);
        internal static string RestockToMinimumStockLevel => ResourceManager.GetString("RestockToMinimumStockLevel", resourceCulture);
        internal static string RestockToOrderQuantity => ResourceManager.GetString("RestockToOrderQuantity", resourceCulture);
        internal static string RestockToReorderLevel => ResourceManager.GetString("RestockToReorderLevel", resourceCulture);
        internal static string RestockToZeroStock => ResourceManager.GetString("RestockToZeroStock", resourceCulture);
        internal static string RevserseEntry => ResourceManager.GetString("RevserseEntry", resourceCulture);
        internal static string SalesAccounting => ResourceManager.GetString("SalesAccounting", resourceCulture);
    }
}
