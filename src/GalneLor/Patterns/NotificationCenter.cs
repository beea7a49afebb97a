/*
 * Keeps one chained delegate per event name: AddListener appends to it, RemoveListener takes one
 * copy off, and Broadcast invokes the chain.
 */
using System;
using System.Collections.Generic;

namespace GalneLor.Patterns
{
/// <summary>
/// Named events with one argument. A broadcast nobody listens to does nothing.
/// </summary>
public static class NotificationCenter
{
    private static readonly Dictionary<string, Delegate> _listeners = new Dictionary<string, Delegate>();

    public static void AddListener<T>(string eventName, Action<T> listener)
    {
        Delegate current;
        _listeners.TryGetValue(eventName, out current);
        // Combine with a null current starts a new chain; adding the same listener twice makes it
        // run twice.
        _listeners[eventName] = Delegate.Combine(current, listener);
    }

    public static void RemoveListener<T>(string eventName, Action<T> listener)
    {
        Delegate current;
        if (_listeners.TryGetValue(eventName, out current))
        {
            _listeners[eventName] = Delegate.Remove(current, listener);
        }
    }

    public static void Broadcast<T>(string eventName, T arg)
    {
        Delegate current;
        // Removing the last listener leaves null under the name, which this check skips. A T
        // unlike the listeners' type fails the cast.
        if (_listeners.TryGetValue(eventName, out current) && current != null)
        {
            ((Action<T>)current)(arg);
        }
    }

    /// <summary>
    /// Drops every listener.
    /// </summary>
    public static void Cleanup()
    {
        _listeners.Clear();
    }
}
}
