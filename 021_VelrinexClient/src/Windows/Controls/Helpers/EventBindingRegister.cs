/*
 * Attaches handlers to events found by name through reflection, recording owner, event and
 * delegate so RemoveAllHandlers can detach each one and clear the list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Velrinex.Client.Windows.Controls.Helpers;

public class EventBindingRegister
{
    private List<(object, EventInfo, Delegate)> bindings;

    public EventBindingRegister()
    {
        bindings = new();
    }

    public void AddHandler<T>(object eventOwner, string eventName, Action<object, T> handler) where T : EventArgs
    {
        var eventInfo = eventOwner.GetType().GetEvent(eventName);
        // Rebinds the handler to the event's own delegate type; this stored instance is the one
        // RemoveEventHandler needs later.
        var delegateHandler = Delegate.CreateDelegate(eventInfo.EventHandlerType, handler.Target, handler.Method);
        bindings.Add((eventOwner, eventInfo, delegateHandler));

        eventInfo.AddEventHandler(
            eventOwner,
            delegateHandler);
    }

    public void RemoveAllHandlers()
    {
        foreach (var element in bindings)
        {
            element.Item2.RemoveEventHandler(element.Item1, element.Item3);
        }

        bindings.Clear();
    }
}
