namespace Velrinex.Types
{
    /// <summary>
    /// Holds GUID strings for eight stock valuation types: no valuation, standard price, and six
    /// moving-average variants.
    /// </summary>
    public static class StockValuationTypeGuids
    {
        public const string NoValuation = "f477dc64-ed85-47e4-a701-fdf786ffd2bc";
        public const string StandardPrice = "5e88bd12-5797-4180-a741-b730a09c5519";
        /// <summary>
        /// The six moving-average keys differ by the level at which the average is kept: product
        /// alone, or product with batch, serial number, storage, batch plus storage, or serial
        /// number plus storage.
        /// </summary>
        public const string MovingAveragePricePerProduct = "0caab6b9-72e3-4c27-acca-f1f7e630857e";
        public const string MovingAveragePricePerProductBatch = "de5d8ca6-b732-4135-9291-f6772ab1528e";
        public const string MovingAveragePricePerProductSerialNumber = "92aa0715-c8c6-46b4-9ce9-1c6c0fb2cc01";
        public const string MovingAveragePricePerProductStorage = "1433b881-3079-4415-a351-6c446a6e92d6";
        public const string MovingAveragePricePerProductBatchStorage = "9e8682d2-b255-40eb-a815-aa5c5349ea65";
        public const string MovingAveragePricePerProductSerialNumberStorage = "d91f03e3-0d74-4a2a-b155-3f1e265ebf7e";
    }
}
