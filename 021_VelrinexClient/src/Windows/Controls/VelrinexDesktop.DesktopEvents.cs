/*
 * Defines data types nested in the desktop control: a name/value pair, a list of such pairs with
 * case-insensitive name lookup, and argument objects for desktop events such as key presses, list
 * display, e-mail sending, phone calls, action menu methods and object links. Each event argument
 * carries the desktop it concerns plus a Handled flag that starts false, which a handler can set
 * to true. None of these types share state; each instance only stores what its constructor or
 * setters were given.
 */
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {
        /// <summary>
        /// Plain pair of an object name and a string value with no validation, so either part may
        /// be null or empty.
        /// </summary>
        internal class DesktopLayoutHost
        {
            private string objectName;
            private string value;

            public string ObjectName
            {
                get
                {
                    return objectName;
                }
                set
                {
                    objectName = value;
                }
            }

            public string Value
            {
                get
                {
                    return this.value;
                }
                set
                {
                    // The field must be written through this because inside a setter the bare name
                    // value means the incoming argument; without this the argument would be
                    // assigned to itself and the field would stay unchanged.
                    this.value = value;
                }
            }
        }

        /// <summary>
        /// Inherits List, so entries keep insertion order and nothing stops two entries with the
        /// same name; both lookups compare names with OrdinalIgnoreCase, so "Customer" and
        /// "CUSTOMER" count as one name.
        /// </summary>
        internal class DesktopStateHolder : List<VelrinexDesktop.DesktopLayoutHost>
        {
            public bool ContainsName(string name)
            {
                // Exists stops at the first match and returns false on an empty list; a null name
                // matches an entry whose ObjectName is null, because string.Equals(null, null) is
                // true.
                return Exists(dv => string.Equals(dv.ObjectName, name, StringComparison.OrdinalIgnoreCase));
            }

            public VelrinexDesktop.DesktopLayoutHost FindByName(string name)
            {
                // Returns the first match in list order, so with entries "Order" then "ORDER" the
                // earlier one wins; returns null when nothing matches, which callers must check
                // before use.
                return Find(dv => string.Equals(dv.ObjectName, name, StringComparison.OrdinalIgnoreCase));
            }
        }

        public partial class EventCreateObjectLink
        {
            /// <summary>
            /// Copies the four arguments unchanged, with no null checks, and starts Handled as
            /// false.
            /// </summary>
            public EventCreateObjectLink(string fromObjectName, string fromGuid, VelrinexDetailViewEx detailView, string objectName)
            {
                Handled = false;
                FromObjectName = fromObjectName;
                ObjectName = objectName;
                FromGUID = fromGuid;
                DetailView = detailView;
            }
        }

        [UsedByPlugins]
        public partial class EventDoActionMenuMethod
        {
            /// <summary>
            /// There is no constructor in this part, so these fields keep their defaults (null
            /// references, handled false) until their setters are called.
            /// </summary>
            private string name;
            private object tag;
            private VelrinexDesktop desktop;
            private bool handled;

            public string Name
            {
                get
                {
                    return name;
                }
                set
                {
                    name = value;
                }
            }

            public object Tag
            {
                get
                {
                    return tag;
                }
                set
                {
                    tag = value;
                }
            }

            public VelrinexDesktop Desktop
            {
                get
                {
                    return desktop;
                }
                set
                {
                    desktop = value;
                }
            }

            public bool Handled
            {
                get
                {
                    return handled;
                }
                set
                {
                    handled = value;
                }
            }
        }

        /// <summary>
        /// The WPF KeyEventArgs is held as given; this object's own Handled flag is a separate
        /// field, so setting one does not change the other.
        /// </summary>
        public class EventBeforeKeyDown
        {
            private VelrinexDesktop desktop;
            private KeyEventArgs keyEventArgs;
            private bool handled;

            public VelrinexDesktop Desktop
            {
                get
                {
                    return desktop;
                }
                set
                {
                    desktop = value;
                }
            }

            public KeyEventArgs KeyEventArgs
            {
                get
                {
                    return keyEventArgs;
                }
                set
                {
                    keyEventArgs = value;
                }
            }

            public bool Handled
            {
                get
                {
                    return handled;
                }
                set
                {
                    handled = value;
                }
            }

            public EventBeforeKeyDown(VelrinexDesktop desktop, KeyEventArgs keyEventArgs)
            {
                // Handled starts false so it only becomes true when a handler sets it.
                Handled = false;
                Desktop = desktop;
                KeyEventArgs = keyEventArgs;
            }
        }

        /// <summary>
        /// Has no constructor, so an instance starts with a null desktop, null key arguments and
        /// Handled false, and must be filled through its setters.
        /// </summary>
        public class EventAfterKeyDown
        {
            private VelrinexDesktop desktop;
            private KeyEventArgs keyEventArgs;
            private bool handled;

            public VelrinexDesktop Desktop
            {
                get
                {
                    return desktop;
                }
                set
                {
                    desktop = value;
                }
            }

            public KeyEventArgs KeyEventArgs
            {
                get
                {
                    return keyEventArgs;
                }
                set
                {
                    keyEventArgs = value;
                }
            }

            public bool Handled
            {
                get
                {
                    return handled;
                }
                set
                {
                    handled = value;
                }
            }
        }

        /// <summary>
        /// Names the object type whose list is about to be shown, along with the desktop and the
        /// Handled flag.
        /// </summary>
        public class EventBeforeShowList
        {
            private VelrinexDesktop desktop;
            private string objectName;
            private bool handled;

            public VelrinexDesktop Desktop
            {
                get
                {
                    return desktop;
                }
                set
                {
                    desktop = value;
                }
            }

            public string ObjectName
            {
                get
                {
                    return objectName;
                }
                set
                {
                    objectName = value;
                }
            }

            public bool Handled
            {
                get
                {
                    return handled;
                }
                set
                {
                    handled = value;
                }
            }

            public EventBeforeShowList(VelrinexDesktop desktop, string objectName)
            {
                Handled = false;
                Desktop = desktop;
                ObjectName = objectName;
            }
        }

        /// <summary>
        /// Carries only the desktop and the Handled flag; any details about the document have to be
        /// read from the desktop itself.
        /// </summary>
        public class EventBeforeSendDocumentAsEMail
        {
            private VelrinexDesktop desktop;
            private bool handled;

            public VelrinexDesktop Desktop
            {
                get
                {
                    return desktop;
                }
                set
                {
                    desktop = value;
                }
            }

            public bool Handled
            {
                get
                {
                    return handled;
                }
                set
                {
                    handled = value;
                }
            }

            public EventBeforeSendDocumentAsEMail(VelrinexDesktop desktop)
            {
                Handled = false;
                Desktop = desktop;
            }
        }

        public class EventBeforePhoneCall
        {
            private VelrinexDesktop desktop;
            private bool handled;
            private string objectName;
            /// <summary>
            /// Kept as a string as passed in; it is never parsed or checked against GUID format
            /// here.
            /// </summary>
            private string objectGuid;

            public VelrinexDesktop Desktop
            {
                get
                {
                    return desktop;
                }
                set
                {
                    desktop = value;
                }
            }

            public bool Handled
            {
                get
                {
                    return handled;
                }
                set
                {
                    handled = value;
                }
            }

            public string ObjectName
            {
                get
                {
                    return objectName;
                }
                set
                {
                    objectName = value;
                }
            }

            /// <summary>
            /// Public name differs in case from its backing field objectGuid; both refer to the
            /// same value.
            /// </summary>
            public string ObjectGUID
            {
                get
                {
                    return objectGuid;
                }
                set
                {
                    objectGuid = value;
                }
            }

            /// <summary>
            /// Stores the desktop, object name and GUID string unchanged, with Handled starting
            /// false.
            /// </summary>
            public EventBeforePhoneCall(VelrinexDesktop desktop, string objectName, string objectGuid)
            {
                Handled = false;
                Desktop = desktop;
                ObjectName = objectName;
                ObjectGUID = objectGuid;
            }
        }
    }
}
