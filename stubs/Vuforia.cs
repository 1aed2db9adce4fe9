// Stand-in for Vuforia's image targets and camera (Vuforia), which can't be had here: the host plays
// the camera's part and sets a target's status, which is passed on to the registered handlers.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia {

public interface ITrackableEventHandler {
  void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
}

public class Trackable {
  public string Name { get; internal set; }
}

public class TrackableBehaviour : MonoBehaviour {
  public enum Status { NO_POSE, LIMITED, TRACKED, EXTENDED_TRACKED }

  private readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
  private Status status = Status.NO_POSE;

  /// <summary>The marker, named as the image target's object.</summary>
  public Trackable Trackable { get { return new Trackable { Name = gameObject.name }; } }

  public void RegisterTrackableEventHandler(ITrackableEventHandler handler) { handlers.Add(handler); }

  /// <summary>For the host: the marker is now seen with this status.</summary>
  public void SetStatus(Status newStatus) {
    var previousStatus = status;
    status = newStatus;
    foreach (var handler in handlers.ToArray()) { handler.OnTrackableStateChanged(previousStatus, newStatus); }
  }
}

public class CameraDevice {
  public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_CONTINUOUSAUTO }

  public static CameraDevice Instance { get; } = new CameraDevice();

  public FocusMode focusMode { get; private set; }

  public bool SetFocusMode(FocusMode mode) {
    focusMode = mode;
    return true;
  }
}

}
