/*
 * Takes screenshots from a button press. The tour canvas is hidden, the screen is captured and a
 * shutter sound plays. A second later the image is moved from persistent data into a DCIM
 * subfolder and announced to the Android media scanner, then the canvas is shown again. Start also
 * puts the Vuforia camera into continuous autofocus.
 */
using Vuforia;
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using UnityEngine.UI;
using System.Collections.Generic;

namespace ZalriFen {
	/// <summary>
	/// RequireComponent makes Unity add an AudioSource, so the GetComponent call in Start finds one
	/// for PlayOneShot.
	/// </summary>
	[RequireComponent(typeof(AudioSource))]
	public class CameraBehaviourScript: MonoBehaviour {
		[SerializeField]
		public Button ShotButton;
		[SerializeField]
		public Canvas TourUICanvas;
		[SerializeField]
		public AudioClip impact; // drag your sound here via the inspector
        [SerializeField]
        private AudioSource audioSource;


        // Use this for initialization
        void Start() {

			if(ShotButton) {
				ShotButton.onClick.AddListener(TakeAShot);
			}
			CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);

			audioSource = GetComponent<AudioSource>();
		}

		/// <summary>
		/// Asks Android for the public DCIM directory and appends "/ARCamera/". Any exception, such
		/// as running outside Android, is logged and the fixed path is returned instead.
		/// </summary>
		public static string GetPicturesFolderPath() {
			string folderPath;

			try {
				AndroidJavaClass jcEnvironment = new AndroidJavaClass("android.os.Environment");
				AndroidJavaObject joDCIMFolder = jcEnvironment.CallStatic<AndroidJavaObject>("getExternalStoragePublicDirectory", jcEnvironment.GetStatic<string>("DIRECTORY_DCIM"));
				folderPath = joDCIMFolder.Call<string>("getAbsolutePath");
				folderPath += "/ARCamera/";
			}
			catch(Exception ex) {
				Debug.Log(ex.Message);
				folderPath = "/storage/emulated/DCIM/Camera/";
			}

			return folderPath;
		}

		void TakeAShot() {
			StartCoroutine(CaptureIt());
		}

		public IEnumerator CaptureIt() {
			// The file name carries the local time down to the second, in the form
			// day-month-year-hour-minute-second.
			String dateString = System.DateTime.Now.ToString("dd-MM-yyyy-HH-mm-ss");
			String fileName = "Screenshot_" + dateString + ".jpg";

			// Waits one frame before hiding the canvas. CaptureScreenshot renders at the end of
			// the frame, so the canvas hidden just before it is left out of the image.
			yield return null;
			TourUICanvas.gameObject.SetActive(false);
			UnityEngine.ScreenCapture.CaptureScreenshot(fileName);
			audioSource.PlayOneShot(impact, 0.7F);

			StartCoroutine(LateCall(fileName));

		}

		private IEnumerator LateCall(String fileName) {
			// The one-second wait gives the capture time to be written under persistentDataPath,
			// where the relative file name is looked up, before it is moved.
			yield return new WaitForSeconds(1);

			string file = Path.Combine(Application.persistentDataPath, fileName);
			string path = GetPicturesFolderPath();

			try {
				if(!Directory.Exists(path)) {
					Directory.CreateDirectory(path);
				}

				string file2 = Path.Combine(path, fileName);

				// CreateDirectory throws if the folder can't be made, File.Move if the target already
				// exists or the source is absent. The empty catch then skips the media broadcast, but
				// the UI is still shown again below.
				File.Move(file, file2);

				AndroidJavaClass jcPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
				AndroidJavaObject joActivity = jcPlayer.GetStatic<AndroidJavaObject>( "currentActivity" );

				AndroidJavaClass jcUri = new AndroidJavaClass( "android.net.Uri" );
				AndroidJavaObject joUri = jcUri.CallStatic<AndroidJavaObject>( "parse", "file://" + file2 );
				AndroidJavaObject joIntent = new AndroidJavaObject( "android.content.Intent", new object[ 2 ] { 
					"android.intent.action.MEDIA_SCANNER_SCAN_FILE", joUri
				} );
				joActivity.Call( "sendBroadcast", joIntent );
			}
			catch(Exception) {
			}
			yield return null;
			TourUICanvas.gameObject.SetActive(true);

		}
	}
}
