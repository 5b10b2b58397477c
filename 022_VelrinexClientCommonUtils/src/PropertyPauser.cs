/*
 * Sets IsPaused on a NotifyPropertyChanged target when created active and clears it on Dispose, so
 * change notifications are skipped inside a using block.
 */
using System;

namespace Velrinex.Client.Common.Utils
{
    class PropertyPauser : IDisposable
    {
        internal PropertyPauser(NotifyPropertyChanged obj, bool isActive = true)
        {
            IsActive = isActive;
            Target = obj;
            if (isActive) obj.IsPaused = true;
        }

        private NotifyPropertyChanged Target { get; }
        private bool IsActive { get; }

        public void Dispose()
        {
            // An inactive pauser never set the flag, so it leaves it alone.
            if (!IsActive) return;

            Target.IsPaused = false;
        }
    }
}
