/*
 * Builds a static list of five document position type entries, one for each GUID constant, and
 * exposes it through Items; no lookup by GUID is provided.
 */
using System.Collections.Generic;

namespace Velrinex.Types
{
    public abstract class cBAS_OPDocumentPosTypes
    {

        private static List<cBAS_OPDocumentPosType> Virtual;
        public const string Product = "f52b9161-f552-4625-bf2a-900ca5cbca6f";
        public const string Text = "efb8a4f6-e402-4c0a-8b01-836a559951b9";
        public const string GroupBegin = "6ec0497e-f185-4296-b6a9-1297da934ca5";
        public const string GroupEnd = "399eaffa-5c84-4b74-a742-ec395c8ed23a";
        public const string ChangeOver = "2713f60e-9c18-4d33-b672-2e9b592775b3";

        static cBAS_OPDocumentPosTypes()
        {
            // The entries go in as Product, Text, GroupBegin, GroupEnd, ChangeOver, so index 0 is
            // Product and index 4 is ChangeOver. Each Name is empty, so only the GUID
            // distinguishes them.
            Virtual = new List<cBAS_OPDocumentPosType>();
            Virtual.Add(new cBAS_OPDocumentPosType("f52b9161-f552-4625-bf2a-900ca5cbca6f", ""));
            Virtual.Add(new cBAS_OPDocumentPosType("efb8a4f6-e402-4c0a-8b01-836a559951b9", ""));
            Virtual.Add(new cBAS_OPDocumentPosType("6ec0497e-f185-4296-b6a9-1297da934ca5", ""));
            Virtual.Add(new cBAS_OPDocumentPosType("399eaffa-5c84-4b74-a742-ec395c8ed23a", ""));
            Virtual.Add(new cBAS_OPDocumentPosType("2713f60e-9c18-4d33-b672-2e9b592775b3", ""));
        }

        /// <summary>
        /// Callers receive the shared list itself, and a change made by one caller is seen by all.
        /// </summary>
        public static List<cBAS_OPDocumentPosType> Items
        {
            get
            {
                return Virtual;
            }
        }

    }
}
