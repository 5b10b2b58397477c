/*
 * Event data pairing an untyped payload with a path string; the ToString override returns exactly
 * what EventArgs returns.
 */
using System;

namespace Velrinex.Client.Common.Lua.Common
{
    public class FileUploadEventArgs : EventArgs
    {
        public object Data { get; set; }

        public string Path { get; set; }

        public override string ToString()
        {
            return base.ToString();
        }
    }
}
