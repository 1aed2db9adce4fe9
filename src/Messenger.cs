using System;
using System.Linq;

/// <summary>
/// Messenger service class.
/// </summary>
public static class Messenger {
  #region Broadcasts with no Return Value

  /// <summary>
  /// Registers a listner function for a specific event type.
  /// </summary>
  /// <param name="eventType">Event type of the listner function. (e.g. GAME_OVER)</param>
  /// <param name="handler">Delegate used to determine the type of the listener function.</param>
  public static void AddListener(string eventType, Action handler) {
    // Whether a handler is an Action or a Func matters. Broadcast asks GetInvocationList for one
    // exact delegate type, so it must match the Broadcast overload used.
    MessengerInternal.AddListener(eventType, handler);
  }

  /// <summary>
  /// Registers a listner function that has a return value for a specific event type.
  /// </summary>
  /// <typeparam name="TReturn">Return type of the listener function.</typeparam>
  /// <param name="eventType">Event type of the listner function. (e.g. GAME_OVER)</param>
  /// <param name="handler">Delegate used to determine the type of the listener function.</param>
  public static void AddListener<TReturn>(string eventType, Func<TReturn> handler) {
    MessengerInternal.AddListener(eventType, handler);
  }

  /// <summary>
  /// Unregisters a listner function for a specific event type.
  /// </summary>
  /// <param name="eventType">Event type of the listner function. (e.g. GAME_OVER)</param>
  /// <param name="handler">Delegate used to determine the type of the listener function.</param>
  public static void RemoveListener(string eventType, Action handler) {
    // Pass the same delegate that was added. Two method-group delegates are equal when they name
    // the same method on the same target.
    MessengerInternal.RemoveListener(eventType, handler);
  }

  /// <summary>
  /// Unregisters a listner function that has a return value for a specific event type.
  /// </summary>
  /// <typeparam name="TReturn">Return type of the listener function.</typeparam>
  /// <param name="eventType">Event type of the listner function. (e.g. GAME_OVER)</param>
  /// <param name="handler">Delegate used to determine the type of the listener function.</param>
  public static void RemoveListener<TReturn>(string eventType, Func<TReturn> handler) {
    MessengerInternal.RemoveListener(eventType, handler);
  }

  /// <summary>
  /// Broadcast the event to all the listner functions for a specific event type.
  /// </summary>
  /// <param name="eventType">Event type of the listner function. (e.g. GAME_OVER)</param>
  public static void Broadcast(string eventType) {
    // Applies MessengerInternal.DEFAULT_MODE for the case of one listener or none.
    Broadcast(eventType, MessengerInternal.DEFAULT_MODE);
  }

  /// <summary>
  /// Broadcast the event to all the listner functions with a specific return value for a specific event type.
  /// </summary>
  /// <typeparam name="TReturn">Return type of the listener function.</typeparam>
  /// <param name="eventType">Event type of the listner function. (e.g. GAME_OVER)</param>
  /// <param name="returnCall">Delegate used to determine the type of the call of the listener function.</param>
  public static void Broadcast<TReturn>(string eventType, Action<TReturn> returnCall) {
    Broadcast(eventType, returnCall, MessengerInternal.DEFAULT_MODE);
  }

  /// <summary>
  /// Broadcast the event to all the listner functions for a specific event type.
  /// </summary>
  /// <param name="eventType">Event type of the listner function. (e.g. GAME_OVER)</param>
  /// <param name="mode">Flag to determine what do to when one or no listener was found.</param>
  public static void Broadcast(string eventType, MessengerMode mode) {
    // OnBroadcasting gets the mode and runs before any listener is called, even when the list is
    // empty.
    MessengerInternal.OnBroadcasting(eventType, mode);
    var invocationList = MessengerInternal.GetInvocationList<Action>(eventType);
    // Listeners run synchronously in list order. An exception thrown by one propagates out of
    // Broadcast and skips the rest.
    foreach (var d in invocationList) { d(); }
  }

  /// <summary>
  /// Broadcast the event to all the listner functions with a specific return value for a specific event type.
  /// </summary>
  /// <typeparam name="TReturn">Return type of the listener function.</typeparam>
  /// <param name="eventType">Event type of the listner function. (e.g. GAME_OVER)</param>
  /// <param name="returnCall">Delegate used to determine the type of the call of the listener function.</param>
  /// <param name="mode">Flag to determine what do to when one or no listener was found.</param>
  public static void Broadcast<TReturn>(string eventType, Action<TReturn> returnCall, MessengerMode mode) {
    MessengerInternal.OnBroadcasting(eventType, mode);
    var invocationList = MessengerInternal.GetInvocationList<Func<TReturn>>(eventType);
    // The query is lazy. Each listener is called only when the foreach below reaches it, so
    // listener 1's result goes to returnCall before listener 2 runs.
    var results = from del in invocationList
                  select del();
    foreach (var d in results) { returnCall(d); }
  }

  #endregion

}
