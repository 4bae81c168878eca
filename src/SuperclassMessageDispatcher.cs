/*
 * Static publish/subscribe registry keyed by message type: each closed QuickCall<T> keeps its own
 * listener list, and Invoke calls every handler registered for T with the message. Invoke first
 * copies the matching listeners into an array, so handlers can register or remove listeners during
 * dispatch without breaking the loop. Handlers run through DynamicInvoke, so an exception from one
 * handler arrives wrapped in TargetInvocationException and stops the handlers after it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;


public class Listener
{
    public readonly Type MessageType;
    public readonly Delegate Handler;
    public readonly object Instance;

    public Listener(Delegate handler, Type mtype, object instance)
    {
        this.Handler = handler;
        this.MessageType = mtype;
        this.Instance = instance;
    }
}

public static class QuickCall<T>
{
    private static readonly List<Listener> listners = new List<Listener>();

    public static void RegisterListener(Action<T> listener)
    {
        lock (listners)
        {
            listners.Add(new Listener(listener, typeof(T), listener.Target));
        }
    }

    public static void Invoke(T message)
    {
        var listenersCopy = listners.Where(o => IsMatch(o.MessageType, typeof(T))).ToArray();

       
        for (int i = 0; i < listenersCopy.Length; i++)
        {
            Invoke(listenersCopy[i].Handler, message);
        }
    }

    public static void RemoveListner(Action<T> listener)
    {
        lock (listners)
        {
            // Removes every registration of this delegate, comparing by delegate equality, that
            // is, the same method and target.
            listners.RemoveAll(o => o.Handler as Action<T> == listener);            
        }        
    }

    public static void RemoveAllListners()
    {
        lock (listners)
        {
            listners.Clear();
        }
    }

    static void Invoke(Delegate handler, object message)
    {
        handler.DynamicInvoke(new object[] { message });
    }

    static bool IsMatch(Type subscriptionType, Type messagetype)
    {
        return subscriptionType == messagetype;
    }

    public static int GetTotalAmountOfListners()
    {
        return listners.Count;
    }
}
