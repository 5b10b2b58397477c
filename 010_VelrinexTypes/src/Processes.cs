/*
 * Provides a fixed set of named process descriptors as static fields of an abstract holder class,
 * so code can refer to a process through a shared ProcessInfo object instead of a bare string.
 * Each descriptor's Name repeats its field name exactly. The holder only declares static members,
 * so it is used through the class name and is not instantiated itself.
 */
namespace Velrinex.Types
{
    public abstract class Processes
    {
        /// <summary>
        /// ProcessInfo does not override Equals, so two separately created instances with the same
        /// Name compare unequal by reference. Compare Name when a descriptor may come from
        /// somewhere other than these fields.
        /// </summary>
        public class ProcessInfo
        {
            public string Name { get; set; }
        }

        /// <summary>
        /// The fields are static and not readonly, and Name has a public setter. These objects are
        /// therefore shared by every user of the class in the process, and any reassignment or
        /// renaming is seen everywhere.
        /// </summary>
        public static ProcessInfo PerformOcr = new ProcessInfo() { Name = "PerformOcr" };

        public static ProcessInfo AddToOutgoingGoodsObject = new ProcessInfo() { Name = "AddToOutgoingGoodsObject" };

        public static ProcessInfo CreateStockTransfer = new ProcessInfo() { Name = "CreateStockTransfer" };
        public static ProcessInfo CreateDeliveryNote = new ProcessInfo() { Name = "CreateDeliveryNote" };
        /// <summary>
        /// Dispose is only a descriptor name here; the class does not implement IDisposable.
        /// </summary>
        public static ProcessInfo Dispose = new ProcessInfo() { Name = "Dispose" };

        public static ProcessInfo CreateDocument = new ProcessInfo() { Name = "CreateDocument" };
        public static ProcessInfo CreateOrder = new ProcessInfo() { Name = "CreateOrder" };

        public static ProcessInfo ChargeOrder = new ProcessInfo() { Name = "ChargeOrder" };

        public static ProcessInfo GetDateTime = new ProcessInfo() { Name = "GetDateTime" };

        public static ProcessInfo GetContactFromGeoData = new ProcessInfo() { Name = "GetContactFromGeoData" };

        public static ProcessInfo SessionSetCurrentLocation = new ProcessInfo() { Name = "SessionSetCurrentLocation" };

        public static ProcessInfo CheckAndReserveStock = new ProcessInfo() { Name = "CheckAndReserveStock" };

        public static ProcessInfo DisbandReservation = new ProcessInfo() { Name = "DisbandReservation" };

        public static ProcessInfo SplitLoadCarrier = new ProcessInfo() { Name = "SplitLoadCarrier" };

        public static ProcessInfo CopyToFollowingStates = new ProcessInfo() { Name = "CopyToFollowingStates" };

        public static ProcessInfo SyncGroupProduct = new ProcessInfo() { Name = "SyncGroupProduct" };
        public static ProcessInfo SyncGroupCustomer = new ProcessInfo() { Name = "SyncGroupCustomer" };
        public static ProcessInfo SyncGroupSupplier = new ProcessInfo() { Name = "SyncGroupSupplier" };

        /// <summary>
        /// These create-or-update descriptors form a matching triple for product, customer and
        /// supplier, in parallel with the three SyncGroup descriptors above.
        /// </summary>
        public static ProcessInfo CreateOrUpdateProductFromGroupProduct = new ProcessInfo() { Name = "CreateOrUpdateProductFromGroupProduct" };
        public static ProcessInfo CreateOrUpdateCustomerFromGroupCustomer = new ProcessInfo() { Name = "CreateOrUpdateCustomerFromGroupCustomer" };
        public static ProcessInfo CreateOrUpdateSupplierFromGroupSupplier = new ProcessInfo() { Name = "CreateOrUpdateSupplierFromGroupSupplier" };


        /// <summary>
        /// Renaming a field without also changing its Name string breaks the one-to-one match
        /// between field and Name that every entry here keeps.
        /// </summary>
        public static ProcessInfo GetNextTimeScheduleDateTime = new ProcessInfo() { Name = "GetNextTimeScheduleDateTime" };

        public static ProcessInfo DoCostComponentAllocation = new ProcessInfo() { Name = "DoCostComponentAllocation" };

        public static ProcessInfo SendInformerMessage = new ProcessInfo() { Name = "SendInformerMessage" };

        public static ProcessInfo CopyDocumentToTarget = new ProcessInfo() { Name = "CopyDocumentToTarget" };
        public static ProcessInfo MoveDocumentToTarget = new ProcessInfo() { Name = "MoveDocumentToTarget" };

        public static ProcessInfo AddMultipleValuesToProperty = new ProcessInfo() { Name = "AddMultipleValuesToProperty" };
        public static ProcessInfo SetClassification = new ProcessInfo() { Name = "SetClassification" };
        public static ProcessInfo SetPropertyValues = new ProcessInfo() { Name = "SetPropertyValues" };

        public static ProcessInfo DeleteMultiPropertyAndValue = new ProcessInfo() { Name = "DeleteMultiPropertyAndValue" };

        public static ProcessInfo GetCpKeyColumnRight = new ProcessInfo() { Name = "GetCpKeyColumnRight" };
        public static ProcessInfo GetCpKeyColumnValues = new ProcessInfo() { Name = "GetCpKeyColumnValues" };
    }
}
