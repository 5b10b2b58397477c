/*
 * Keeps a shared PluginObjects instance, offers a WPF message-pump helper, and strips subscribers
 * from an object's events by reflection. RemoveEventHandler asks GetAllStaticFields for fields
 * whose names match events the type declares itself, excluding events taken from interfaces or the
 * base type, and caches that list per type. Instance fields are read as delegates, and each
 * subscriber is removed through the matching EventInfo. Static fields are instead used as keys
 * into the object's Events list, and the delegate stored there supplies the subscribers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using Velrinex.Client.Common.ServerConnector;

namespace Velrinex.Client.Windows.Basics
{
    public abstract class EventHelper
    {
        private static PluginObjects pluginObjects = new PluginObjects();
        /// <summary>
        /// Information about the velrinex-System
        /// </summary>
        public static PluginObjects PluginObjects { get { return pluginObjects; } set { pluginObjects = value; } }

        /// <summary>
        /// IgnoreCase makes the name lookups below case-insensitive. DeclaredOnly limits each
        /// lookup to the queried type, which is why AddFieldToList walks the base types by hand.
        /// </summary>
        private static BindingFlags AllFlags => BindingFlags.IgnoreCase | BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Synchronously invokes an empty delegate at Background priority, so the dispatcher first
        /// runs queued work of higher priority. Does nothing when there is no current Application.
        /// </summary>
        public static void DoEvents()
        {
            // https://stackoverflow.com/questions/4502037/where-is-the-application-doevents-in-wpf
            if(Application.Current != null)
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new System.Threading.ThreadStart(delegate { }));
        }

        /// <summary>
        /// Maps a type to the backing fields found for it. GetAllStaticFields fills it once per
        /// type, and it is never cleared.
        /// </summary>
        private static readonly Dictionary<Type, List<FieldInfo>> fieldsCache = new Dictionary<Type, List<FieldInfo>>();

        /// <summary>
        /// Removes all event handlers for this object. CAUTION USE THIS ONLY FOR discarded ADOBE-OBJECTS.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="eventName"></param>
        public static void RemoveEventHandler(object obj, string eventName)
        {
            if (obj == null)
                return;

            var t = obj.GetType();
            RemoveEventHandler(obj, eventName, t);
        }

        /// <summary>
        /// Removes all event handlers for this object. CAUTION USE THIS ONLY FOR discarded ADOBE-OBJECTS.
        /// </summary>
        public static void RemoveEventHandler(object obj, string eventName, Type t)
        {
            if (obj == null)
                return;

            var fields = GetAllStaticFields(t);

            EventHandlerList staticEvents = null;
            // An empty eventName matches every field. Other names compare case-insensitively, and
            // a null name matches none.
            foreach (var b in fields.Where(fi => eventName == string.Empty || string.Compare(eventName, fi.Name, StringComparison.OrdinalIgnoreCase) == 0))
            {
                if (b.IsStatic)
                {
                    // The Events list is fetched lazily, only once a static field matches, and is
                    // then reused for later fields.
                    if (staticEvents == null)
                        staticEvents = GetEventHandlerList(t, obj);

                    // For a static field the object argument is ignored. The field's value serves
                    // as the key into the Events list, and a missing key yields null.
                    var f = b.GetValue(obj);
                    var eventDelegate = staticEvents[f];
                    if (eventDelegate == null)
                        continue;

                    var invocationList = eventDelegate.GetInvocationList();
                    var eventInfo = t.GetEvent(b.Name, AllFlags);
                    // When t has no event of that name, eventInfo is null and the filter leaves
                    // nothing to remove.
                    var delegates = invocationList.Where(d => eventInfo != null).Where(d => eventInfo != null);
                    foreach (var da in delegates)
                    {
                        eventInfo?.RemoveEventHandler(obj, da);
                    }
                }
                else
                {
                    var eventInfo = t.GetEvent(b.Name, AllFlags);

                    if (eventInfo == null)
                        continue;

                    // A field-like event keeps its subscribers in a delegate field of the same
                    // name. Null means there are no subscribers.
                    var del = b.GetValue(obj) as Delegate;
                    if (del == null)
                        continue;

                    // Each invocation-list entry goes through the event's remove accessor as a
                    // single subscriber.
                    foreach (var item in del.GetInvocationList())
                    {
                        eventInfo.RemoveEventHandler(obj, item);
                    }
                }
            }
        }

        private static List<FieldInfo> GetAllStaticFields(Type a)
        {
            // Later calls for the same type return the same list instance.
            if (fieldsCache.ContainsKey(a))
            {
                return fieldsCache[a];
            }

            var ll = new List<FieldInfo>();
            AddFieldToList(a, ll);
            fieldsCache.Add(a, ll);
            return ll;
        }

        private static void AddFieldToList(Type a, ICollection<FieldInfo> c)
        {
            foreach (var ei in GetAllEvents(a))
            {
                var et = ei.DeclaringType;

                if (et == null)
                    continue; //Abstract

                // The field is looked up by the event's name on its declaring type and again on
                // every base type of a, so same-named fields in base classes are collected too.
                var fi = et.GetField(ei.Name, AllFlags);
                if (fi != null)
                    c.Add(fi);

                var bt = a.BaseType;
                while (bt != null)
                {
                    fi = bt.GetField(ei.Name, AllFlags);
                    if (fi != null)
                        c.Add(fi);
                    bt = bt.BaseType;
                }
            }
        }

        /// <summary>
        /// Reads an instance property named Events, as Component exposes, matching the name
        /// regardless of case. If the type has no such property, GetProperty returns null and this
        /// call throws.
        /// </summary>
        private static EventHandlerList GetEventHandlerList(Type t, object c) => (EventHandlerList)t.GetProperty("Events", BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(c, null);

        private static IEnumerable<EventInfo> GetAllEvents(Type a)
        {
            var b = new List<EventInfo>();
            foreach (var t in a.GetInterfaces())
            {
                b.AddRange(t.GetEvents(BindingFlags.Instance | BindingFlags.Public));
            }
            // Public instance events visible on the base type, including inherited ones, are
            // collected too, except when the base is object.
            if (a.BaseType != null && a.BaseType != typeof(object))
            {
                b.AddRange(a.BaseType.GetEvents(BindingFlags.Instance | BindingFlags.Public));
            }

            // Keeps only events declared on a whose name and handler type match no collected
            // interface or base-type event.
            return a.GetEvents(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public).Where(e => b.FirstOrDefault(ie => ie.Name == e.Name && ie.EventHandlerType == e.EventHandlerType) == null);
        }
    }
}
