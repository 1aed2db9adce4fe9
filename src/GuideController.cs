/*
 * Turns target-tracking changes into tour audio events. It registers with the TrackableBehaviour
 * on the same object. On TRACKED or EXTENDED_TRACKED it broadcasts PLAY_INTRO with a chapter
 * chosen by target name, and on any other status it broadcasts STOP_INTRO.
 */
using UnityEngine;
using Vuforia;

public class GuideController: MonoBehaviour, ITrackableEventHandler {
	private TrackableBehaviour mTrackableBehaviour;
	private ITrackableEventHandler trackableEventHandlerImplementation;

	void Start() {
		mTrackableBehaviour = GetComponent<TrackableBehaviour>();
		// Without a TrackableBehaviour on this object no handler is registered, so no tracking
		// events arrive.
		if (mTrackableBehaviour) {
			mTrackableBehaviour.RegisterTrackableEventHandler(this);
		}
	}

	void Update() {
	}

	public void OnTrackableStateChanged(
	TrackableBehaviour.Status previousStatus,
	TrackableBehaviour.Status newStatus) {
		if (newStatus == TrackableBehaviour.Status.TRACKED ||
			newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED) {
			OnTrackingFound();
		}
		else {
			OnTrackingLost();
		}
	}

	public void OnTrackingFound() {

		// SILENCE is the default, so "nothing" and any name not listed still broadcast PLAY_INTRO,
		// carrying SILENCE.
		ZalriFen.TourChapters chapterToPlay = ZalriFen.TourChapters.SILENCE;

		Debug.Log("Смотрим " + mTrackableBehaviour.Trackable.Name);

		switch(mTrackableBehaviour.Trackable.Name) {
			case "rostelecom":
				chapterToPlay = ZalriFen.TourChapters.ROSTELECOM_TOUR;
				break;

			case "talbelia":
				chapterToPlay = ZalriFen.TourChapters.INTRO_TOUR;
				break;

			case "belobl":
				chapterToPlay = ZalriFen.TourChapters.BELOBL_TOUR;
				break;

			case "nothing":
				//Do nothing
				break;
		}

		Messenger<ZalriFen.TourChapters>.Broadcast("PLAY_INTRO", chapterToPlay);
	}

	public void OnTrackingLost() {
		Messenger.Broadcast("STOP_INTRO");
	}
}
