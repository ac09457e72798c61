using UnityEngine;

/// <summary>
/// Hands the active train's lead locomotive to the board cameras and keeps active the one whose
/// activeBetween holds the train's waypoint; a quiz camera that QuizAnimation sets stays current
/// while the quiz shows.
/// </summary>
public class CameraManager : MonoBehaviour
{
	public KeepScreenAspect keepScreenAspect;
	public Camera currentCamera;
	public CameraInfo[] cameras;

	public void Update() {
		TrainDriver train = GameManager.Instance.activeTrain;
		// A new train has no route until its Start runs.
		if (train == null || train.GetCurrentWaypoint() == null) {
			return;
		}

		int index = train.GetCurrentWaypointIndex();
		Camera boardCamera = null;
		bool quizShown = currentCamera != null;
		foreach (CameraInfo info in cameras) {
			info.lookAtObject = train.locomotives[0];
			Camera camera = info.GetComponent<Camera>();
			bool inRange = info.activeBetween.x <= index && index <= info.activeBetween.y;
			info.SetActive(inRange);
			if (inRange) {
				boardCamera = camera;
			}
			if (currentCamera == camera) {
				quizShown = false;
			}
		}

		if (!quizShown && boardCamera != null && boardCamera != currentCamera) {
			currentCamera = boardCamera;
			keepScreenAspect.mainCamera = boardCamera;
			keepScreenAspect.AdjustAspect();
		}
	}
}
