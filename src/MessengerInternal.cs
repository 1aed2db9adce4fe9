using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Flag that tells Broadcast what to do when no listener is registered for an event type.
/// </summary>
public enum MessengerMode {
  DONT_REQUIRE_LISTENER,
  REQUIRE_LISTENER,
}

/// <summary>
/// Listener table shared by Messenger, Messenger&lt;T&gt; and Messenger&lt;T, U&gt;.
/// </summary>
internal static class MessengerInternal {
  public static readonly MessengerMode DEFAULT_MODE = MessengerMode.REQUIRE_LISTENER;

  // One list of listeners per event type, whatever their delegate types.
  private static readonly Dictionary<string, List<Delegate>> eventTable = new Dictionary<string, List<Delegate>>();

  public static void AddListener(string eventType, Delegate handler) {
    List<Delegate> listeners;
    if (!eventTable.TryGetValue(eventType, out listeners)) {
      listeners = new List<Delegate>();
      eventTable.Add(eventType, listeners);
    }
    listeners.Add(handler);
  }

  public static void RemoveListener(string eventType, Delegate handler) {
    List<Delegate> listeners;
    if (eventTable.TryGetValue(eventType, out listeners)) {
      // Takes out the first equal entry only.
      listeners.Remove(handler);
    }
  }

  /// <summary>
  /// Listeners of exactly the delegate type T, in the order they were added.
  /// </summary>
  public static T[] GetInvocationList<T>(string eventType) where T : class {
    List<Delegate> listeners;
    if (!eventTable.TryGetValue(eventType, out listeners)) {
      return new T[0];
    }
    return listeners.Where(d => d.GetType() == typeof(T)).Cast<T>().ToArray();
  }

  public static void OnBroadcasting(string eventType, MessengerMode mode) {
    List<Delegate> listeners;
    if (mode == MessengerMode.REQUIRE_LISTENER &&
        (!eventTable.TryGetValue(eventType, out listeners) || listeners.Count == 0)) {
      throw new InvalidOperationException("Broadcasting message " + eventType + " but no listener found.");
    }
  }
}
