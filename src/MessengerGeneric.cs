using System;
using System.Linq;

/// <summary>
/// Messenger class with 1 generic parameter.
/// </summary>
public static class Messenger<T> {
  #region Broadcasts with no Return Value

  /// <summary>
  /// Registers a listner function for a specific event type.
  /// </summary>
  /// <param name="eventType">Event type of the listner function. (e.g. GAME_OVER)</param>
  /// <param name="handler">Delegate used to determine the type of the listener function.</param>
  public static void AddListener(string eventType, Action<T> handler) {
    // Messenger, Messenger<T> and Messenger<T, U> share MessengerInternal and its string keys. The
    // delegate type alone decides which broadcasts reach a handler, so an Action<T> never receives
    // a plain Messenger.Broadcast.
    MessengerInternal.AddListener(eventType, handler);
  }

  /// <summary>
  /// Registers a listner function that has a return value for a specific event type.
  /// </summary>
  /// <typeparam name="TReturn">Return type of the listener function.</typeparam>
  /// <param name="eventType">Event type of the listner function. (e.g. GAME_OVER)</param>
  /// <param name="handler">Delegate used to determine the type of the listener function.</param>
  public static void AddListener<TReturn>(string eventType, Func<T, TReturn> handler) {
    // Func handlers are reached only by the Broadcast overloads that take a returnCall. The plain
    // overloads ask for Action<T>.
    MessengerInternal.AddListener(eventType, handler);
  }

  /// <summary>
  /// Unregisters a listner function for a specific event type.
  /// </summary>
  /// <param name="eventType">Event type of the listner function. (e.g. GAME_OVER)</param>
  /// <param name="handler">Delegate used to determine the type of the listener function.</param>
  public static void RemoveListener(string eventType, Action<T> handler) {
    // Removal needs the same method and target that were added. Registering the same pair twice
    // adds two entries.
    MessengerInternal.RemoveListener(eventType, handler);
  }

  /// <summary>
  /// Unregisters a listner function that has a return value for a specific event type.
  /// </summary>
  /// <typeparam name="TReturn">Return type of the listener function.</typeparam>
  /// <param name="eventType">Event type of the listner function. (e.g. GAME_OVER)</param>
  /// <param name="handler">Delegate used to determine the type of the listener function.</param>
  public static void RemoveListener<TReturn>(string eventType, Func<T, TReturn> handler) {
    MessengerInternal.RemoveListener(eventType, handler);
  }

  /// <summary>
  /// Broadcast the event to all the listner functions for a specific event type.
  /// </summary>
  /// <param name="eventType">Event type of the listner function. (e.g. GAME_OVER)</param>
  /// <param name="arg1">First generic argument.</param>
  public static void Broadcast(string eventType, T arg1) {
    // Uses MessengerInternal.DEFAULT_MODE for the one-or-no-listener check.
    Broadcast(eventType, arg1, MessengerInternal.DEFAULT_MODE);
  }

  /// <summary>
  /// Broadcast the event to all the listner functions with a specific return value for a specific event type.
  /// </summary>
  /// <typeparam name="TReturn">Return type of the listener function.</typeparam>
  /// <param name="eventType">Event type of the listner function. (e.g. GAME_OVER)</param>
  /// <param name="arg1">First generic argument.</param>
  /// <param name="returnCall">Delegate used to determine the type of the call of the listener function.</param>
  public static void Broadcast<TReturn>(string eventType, T arg1, Action<TReturn> returnCall) {
    Broadcast(eventType, arg1, returnCall, MessengerInternal.DEFAULT_MODE);
  }

  /// <summary>
  /// Broadcast the event to all the listner functions for a specific event type.
  /// </summary>
  /// <param name="eventType">Event type of the listner function. (e.g. GAME_OVER)</param>
  /// <param name="arg1">First generic argument.</param>
  /// <param name="mode">Flag to determine what do to when one or no listener was found.</param>
  public static void Broadcast(string eventType, T arg1, MessengerMode mode) {
    // OnBroadcasting is called with the mode before any listener runs.
    MessengerInternal.OnBroadcasting(eventType, mode);
    var invocationList = MessengerInternal.GetInvocationList<Action<T>>(eventType);
    // arg1 is evaluated once and passed as-is to every listener, in list order. If a listener
    // throws, the later ones are never called.
    foreach (var d in invocationList) { d(arg1); }
  }

  /// <summary>
  /// Broadcast the event to all the listner functions with a specific return value for a specific event type.
  /// </summary>
  /// <typeparam name="TReturn">Return type of the listener function.</typeparam>
  /// <param name="eventType">Event type of the listner function. (e.g. GAME_OVER)</param>
  /// <param name="arg1">First generic argument.</param>
  /// <param name="returnCall">Delegate used to determine the type of the call of the listener function.</param>
  /// <param name="mode">Flag to determine what do to when one or no listener was found.</param>
  public static void Broadcast<TReturn>(string eventType, T arg1, Action<TReturn> returnCall, MessengerMode mode) {
    MessengerInternal.OnBroadcasting(eventType, mode);
    var invocationList = MessengerInternal.GetInvocationList<Func<T, TReturn>>(eventType);
    // The query is deferred, so each listener's result reaches returnCall before the next listener
    // is invoked. With no listeners, returnCall is never called.
    var results = from del in invocationList
                  select del(arg1);
    // If returnCall throws, the remaining listeners are not invoked.
    foreach (var d in results) { returnCall(d); }
  }

  #endregion
}

/// <summary>
/// Messenger class with 2 generic parameters.
/// </summary>
public static class Messenger<T, U> {
  #region Broadcasts with no Return Value

  /// <summary>
  /// Registers a listner function for a specific event type.
  /// </summary>
  /// <param name="eventType">Event type of the listner function. (e.g. GAME_OVER)</param>
  /// <param name="handler">Delegate used to determine the type of the listener function.</param>
  public static void AddListener(string eventType, Action<T, U> handler) {
    // Same key space as Messenger and Messenger<T>. Only handlers typed Action<T, U> are returned
    // to the matching Broadcast below.
    MessengerInternal.AddListener(eventType, handler);
  }

  /// <summary>
  /// Registers a listner function that has a return value for a specific event type.
  /// </summary>
  /// <typeparam name="TReturn">Return type of the listener function.</typeparam>
  /// <param name="eventType">Event type of the listner function. (e.g. GAME_OVER)</param>
  /// <param name="handler">Delegate used to determine the type of the listener function.</param>
  public static void AddListener<TReturn>(string eventType, Func<T, U, TReturn> handler) {
    // Reached only through the Broadcast overloads that take a returnCall.
    MessengerInternal.AddListener(eventType, handler);
  }

  /// <summary>
  /// Unregisters a listner function for a specific event type.
  /// </summary>
  /// <param name="eventType">Event type of the listner function. (e.g. GAME_OVER)</param>
  /// <param name="handler">Delegate used to determine the type of the listener function.</param>
  public static void RemoveListener(string eventType, Action<T, U> handler) {
    // The delegate must equal the one added: same method, same target.
    MessengerInternal.RemoveListener(eventType, handler);
  }

  /// <summary>
  /// Unregisters a listner function that has a return value for a specific event type.
  /// </summary>
  /// <typeparam name="TReturn">Return type of the listener function.</typeparam>
  /// <param name="eventType">Event type of the listner function. (e.g. GAME_OVER)</param>
  /// <param name="handler">Delegate used to determine the type of the listener function.</param>
  public static void RemoveListener<TReturn>(string eventType, Func<T, U, TReturn> handler) {
    MessengerInternal.RemoveListener(eventType, handler);
  }

  /// <summary>
  /// Broadcast the event to all the listner functions for a specific event type.
  /// </summary>
  /// <param name="eventType">Event type of the listner function. (e.g. GAME_OVER)</param>
  /// <param name="arg1">First generic argument.</param>
  /// <param name="arg2">Second generic argument.</param>
  public static void Broadcast(string eventType, T arg1, U arg2) {
    // Uses MessengerInternal.DEFAULT_MODE.
    Broadcast(eventType, arg1, arg2, MessengerInternal.DEFAULT_MODE);
  }

  /// <summary>
  /// Broadcast the event to all the listner functions with a specific return value for a specific event type.
  /// </summary>
  /// <typeparam name="TReturn">Return type of the listener function.</typeparam>
  /// <param name="eventType">Event type of the listner function. (e.g. GAME_OVER)</param>
  /// <param name="arg1">First generic argument.</param>
  /// <param name="arg2">Second generic argument.</param>
  /// <param name="returnCall">Delegate used to determine the type of the call of the listener function.</param>
  public static void Broadcast<TReturn>(string eventType, T arg1, U arg2, Action<TReturn> returnCall) {
    Broadcast(eventType, arg1, arg2, returnCall, MessengerInternal.DEFAULT_MODE);
  }

  /// <summary>
  /// Broadcast the event to all the listner functions for a specific event type.
  /// </summary>
  /// <param name="eventType">Event type of the listner function. (e.g. GAME_OVER)</param>
  /// <param name="arg1">First generic argument.</param>
  /// <param name="arg2">Second generic argument.</param>
  /// <param name="mode">Flag to determine what do to when one or no listener was found.</param>
  public static void Broadcast(string eventType, T arg1, U arg2, MessengerMode mode) {
    // The mode check in OnBroadcasting happens before any listener is called.
    MessengerInternal.OnBroadcasting(eventType, mode);
    var invocationList = MessengerInternal.GetInvocationList<Action<T, U>>(eventType);
    // Both arguments go unchanged to each listener in order. An exception from one stops the rest.
    foreach (var d in invocationList) { d(arg1, arg2); }
  }

  /// <summary>
  /// Broadcast the event to all the listner functions with a specific return value for a specific event type.
  /// </summary>
  /// <typeparam name="TReturn">Return type of the listener function.</typeparam>
  /// <param name="eventType">Event type of the listner function. (e.g. GAME_OVER)</param>
  /// <param name="arg1">First generic argument.</param>
  /// <param name="arg2">Second generic argument.</param>
  /// <param name="returnCall">Delegate used to determine the type of the call of the listener function.</param>
  /// <param name="mode">Flag to determine what do to when one or no listener was found.</param>
  public static void Broadcast<TReturn>(string eventType, T arg1, U arg2, Action<TReturn> returnCall, MessengerMode mode) {
    MessengerInternal.OnBroadcasting(eventType, mode);
    var invocationList = MessengerInternal.GetInvocationList<Func<T, U, TReturn>>(eventType);
    // Deferred query: listener n runs and its result goes to returnCall before listener n+1 is
    // called.
    var results = from del in invocationList
                  select del(arg1, arg2);
    foreach (var d in results) { returnCall(d); }
  }

  #endregion
}
