// Stand-in for Unity's UI and event types (UnityEngine.UI, UnityEngine.Events), which can't be had
// here: a Button keeps its click listeners for the host to call, a Text keeps its text.
using System.Collections.Generic;

namespace UnityEngine.Events {

public delegate void UnityAction();

public class UnityEvent {
  private readonly List<UnityAction> calls = new List<UnityAction>();

  public void AddListener(UnityAction call) { calls.Add(call); }

  public void Invoke() {
    foreach (var call in calls.ToArray()) { call(); }
  }
}

}

namespace UnityEngine.UI {

public class Button : Component {
  public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
}

public class Text : Component {
  public string text { get; set; }
}

}
