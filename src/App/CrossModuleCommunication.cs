/*
 * Provides a static publish/subscribe and query bus between plugins, with separate subscriber
 * dictionaries for each event type T because the class is generic. Subscriptions are stored under
 * typeof(T) but looked up by the event's runtime type, so handlers are found only when that type
 * is exactly T. Publish runs same-thread handlers inline, UI-thread handlers through
 * AppCore.UIDispatcher, and background handlers on a new thread; Ask calls each query handler in
 * turn and hands the collected replies to a callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using WelbeLio.App;

namespace WelbeLio.App
{
  /// <summary>
  /// Pairs a handler with the thread Publish should run it on.
  /// </summary>
  class CrossModuleAction<T> where T : ICrossModuleEvent
  {
    public Action<T> Action { get; set; }
    public DispatchThread DispatchThread { get; set; }
  }

  /// <summary>
  /// Pairs a query handler with the plugin name that labels its reply.
  /// </summary>
  class CrossModuleQuery<T> where T : ICrossModuleEvent
  {
    public Func<T, object> Query { get; set; }
    public string PluginName { get; set; }
  }

  public static class CrossModuleCommunication<T> where T : ICrossModuleEvent
  {
    private static readonly Dictionary<Type, HashSet<CrossModuleAction<T>>> Subscribers;
    private static readonly Dictionary<Type, HashSet<CrossModuleQuery<T>>> QuerySubscribers;

    static CrossModuleCommunication()
    {
      Subscribers       = new Dictionary<Type, HashSet<CrossModuleAction<T>>>();
      QuerySubscribers  = new Dictionary<Type, HashSet<CrossModuleQuery<T>>>();
    }

    /// <summary>
    /// Each call wraps the delegate in a new object, so subscribing the same delegate twice makes
    /// it run twice per publish.
    /// </summary>
    public
      static void Subscribe(Action<T> onPublishAction, DispatchThread dispatchThread = DispatchThread.SameAsCallingThread)
    {
      if (!Subscribers.ContainsKey(typeof(T)))
      {
        Subscribers.Add(typeof(T), new HashSet<CrossModuleAction<T>>());
      }
      Subscribers[typeof(T)].Add(new CrossModuleAction<T> {Action = onPublishAction,DispatchThread = dispatchThread});
    }

    /// <summary>
    /// Adds the query subscription
    /// </summary>
    public
      static void SubscribeForQuery(string pluginName, Func<T, object> onQueryAction)
    {
      if (!QuerySubscribers.ContainsKey(typeof(T)))
      {
        QuerySubscribers.Add(typeof(T), new HashSet<CrossModuleQuery<T>>());
      }
      // As with Subscribe, a new wrapper is added on every call; Ask rejects two entries with the
      // same plugin name.
      QuerySubscribers[typeof(T)].Add(new CrossModuleQuery<T> {Query = onQueryAction, PluginName = pluginName});
    }

    /// <summary>
    /// Dispatches a query and passes the replies to the callback. It's user responsibility to make the callback thread safe
    /// </summary>
    public
      static void Ask(T crossModuleQuery, Action<CrossModuleCallbackData[]> callback)
    {
      // With no query subscribers for the exact runtime type, the callback still runs, with an
      // empty array.
      if (!QuerySubscribers.ContainsKey(crossModuleQuery.GetType()))
      {
        callback.Invoke(new CrossModuleCallbackData[] {});
        return;
      }
      List<CrossModuleCallbackData> queryReply = new List<CrossModuleCallbackData>();
      HashSet<CrossModuleQuery<T>> subscribers = QuerySubscribers[crossModuleQuery.GetType()];
      int sameNamedSubscribers;
      foreach (var subscriber in subscribers)
      {
        // Handlers run synchronously on the caller's thread; if a second handler shares a
        // PluginName, CrossModuleQueryException is thrown and the callback never runs.
        sameNamedSubscribers = queryReply.Where(a => a.PluginName == subscriber.PluginName).Count();
        if (sameNamedSubscribers == 0)
        {
          queryReply.Add(new CrossModuleCallbackData{ PluginName = subscriber.PluginName, PluginReply = subscriber.Query(crossModuleQuery)});
        }
        else
        {
          throw new CrossModuleQueryException(subscriber.PluginName, crossModuleQuery.GetType());
        }
      }
      callback.Invoke(queryReply.ToArray());
    }
    
    

    /// <summary>
    /// Dispatch an event. This should always be done on back thread
    /// </summary>
    public
      static void Publish(T crossModuleEvent)
    {
      if (!Subscribers.ContainsKey(crossModuleEvent.GetType()))
      {
        return;
      }

      HashSet<CrossModuleAction<T>> subscribers = Subscribers[crossModuleEvent.GetType()];
      // Handlers are partitioned by DispatchThread, and the order is fixed: all same-thread
      // handlers, then all UI handlers, then the background batch.
      CrossModuleAction<T>[] sameThreadSubscribers = subscribers.Where(s => s.DispatchThread == DispatchThread.SameAsCallingThread).ToArray();
      CrossModuleAction<T>[] uiThreadSubscribers = subscribers.Where(s => s.DispatchThread == DispatchThread.UIThread).ToArray();
      CrossModuleAction<T>[] backThreadSubscribers = subscribers.Where(s => s.DispatchThread == DispatchThread.BackgroundThread).ToArray();

      foreach (var subscriber in sameThreadSubscribers)
      {
        subscriber.Action(crossModuleEvent);
      }

      foreach (var crossModuleAction in uiThreadSubscribers)
      {
        if (AppCore.UIDispatcher != null)
        {
          // Dispatcher.Invoke blocks until the handler has run on the UI thread; with no UI
          // dispatcher set, the handler runs on the calling thread.
          AppCore.UIDispatcher.Invoke(crossModuleAction.Action, DispatcherPriority.Normal, crossModuleEvent);  
        }
        else
        {
          crossModuleAction.Action(crossModuleEvent);
        }
      }

      // One new thread per publish runs the background handlers one after another; as a background
      // thread it does not keep the process alive.
      var backgroundThread = new Thread(DispatchActionsInBackgroundThread)
      {
        IsBackground = true,
        Name = "Cross Module Communication background publishing thread",
        Priority = ThreadPriority.Normal
      };

      backgroundThread.Start(new CrossModuleThreadPayload<T> { Actions = backThreadSubscribers, CrossModuleEvent = crossModuleEvent });
    }
    /// <summary>
    /// Runs the handlers in array order on the thread started by Publish.
    /// </summary>
    private static void DispatchActionsInBackgroundThread(object data)
    {
      var crossModuleThreadPayload = (CrossModuleThreadPayload<T>)data;
      CrossModuleAction<T>[] actions = crossModuleThreadPayload.Actions;
      foreach (var action in actions)
      {
        action.Action(crossModuleThreadPayload.CrossModuleEvent);
      }
    }
  }

  /// <summary>
  /// One entry per plugin in the array Ask passes to its callback.
  /// </summary>
  public class CrossModuleCallbackData
  {
    public string PluginName { get; set; }
    public object PluginReply { get; set; }
  }

  /// <summary>
  /// Example message: "Plugin P has multiple subscriptions for queries of type X".
  /// </summary>
  public class CrossModuleQueryException : Exception
  {
    public CrossModuleQueryException(string pluginName, Type queryType) : 
      base(string.Format("Plugin {0} has multiple subscriptions for queries of type {1}", pluginName, queryType))
    {      
    }
  }

  /// <summary>
  /// Bundles the event and its handlers into the single object a parameterized thread start
  /// accepts.
  /// </summary>
  class CrossModuleThreadPayload<T> where T : ICrossModuleEvent
  {
    public T CrossModuleEvent { get; set; }
    public CrossModuleAction<T>[] Actions { get; set; }
  }

}
