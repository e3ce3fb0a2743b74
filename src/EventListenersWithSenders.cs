/*
 * Groups callbacks by sender object: listeners maps each sender to a SenderListener holding its
 * combined action and one-time flag, while senders keeps registration order for notifying.
 * Notifying removes one-time groups after they fire and drops senders that are null or destroyed
 * MonoBehaviours. The two subclasses expose the same pair of calls for parameterless and typed
 * callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class BaseEventListenersWithSenders<D>
{
    protected Hashtable listeners = new Hashtable();
    protected List<object> senders = new List<object>();

    public bool HasListeners
    {
        get { return listeners.Count > 0; }
    }

    /// <summary>
    /// The one-time flag is fixed by the first add for a sender; later adds only join its action.
    /// Adding a with true, then b with false, makes both fire once and be removed together.
    /// </summary>
    protected void AddListenerWithSender(object sender,
        System.Action<D> listener, bool isOneTimeOnly)
    {
        SenderListener<D> senderListener;
        if (listeners.ContainsKey(sender))
        {
            senderListener = listeners[sender] as SenderListener<D>;
        }
        else
        {
            listeners.Add(sender, new SenderListener<D>() { IsOneTimeOnly = isOneTimeOnly });
            senders.Add(sender);
            senderListener = listeners[sender] as SenderListener<D>;
        }
        if (senderListener != null)
            senderListener.Action += listener;
    }

    /// <summary>
    /// Calls each live sender's listeners, then removes one-time, missing or destroyed entries
    /// with their senders. A sender added by a listener meanwhile is notified from the next call.
    /// </summary>
    protected void NotifyListeners(D data)
    {
        foreach (var sender in senders.ToArray())
        {
            // A destroyed MonoBehaviour converts to false through Unity's overloaded bool, so it
            // is dropped without being called; other objects need only be non-null.
            bool senderValid = sender != null && (!(sender is MonoBehaviour) || sender as MonoBehaviour);
            var senderListener = listeners[sender] as SenderListener<D>;
            if (senderValid && senderListener != null)
                senderListener.Action(data);
            if (!senderValid || (senderListener == null || senderListener.IsOneTimeOnly))
            {
                listeners.Remove(sender);
                senders.Remove(sender);
            }
        }
    }
}

public class EventListenersWithSenders : BaseEventListenersWithSenders<object>
{
    public void AddListenerWithSender(object sender,
        System.Action listener, bool isOneTimeOnly = true)
    {
        // Wraps the parameterless listener in one that ignores its argument, which NotifyListeners
        // below passes as null.
        AddListenerWithSender(sender, o => listener(), isOneTimeOnly);
    }

    public void NotifyListeners()
    {
        NotifyListeners(null);
    }
}

public class EventListenersWithSenders<D> : BaseEventListenersWithSenders<D>
{
    public void AddListenerWithSender(object sender,
        System.Action<D> listener, bool isOneTimeOnly = true)
    {
        base.AddListenerWithSender(sender, listener, isOneTimeOnly);
    }

    public void NotifyListeners(D data)
    {
        base.NotifyListeners(data);
    }
}
