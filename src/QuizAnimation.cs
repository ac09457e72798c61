/*
 * Switches the quiz scene on and off. Turning it on makes the quiz camera the current,
 * aspect-fitted camera and plays the intro; turning it off clears the current camera and hides the
 * result objects.
 */
using UnityEngine;

public class QuizAnimation : MonoBehaviour {
	public Animator animator;
	public Camera quizCamera;
	public GameObject[] extraObjects;
	public GameObject[] successObjects;
	public GameObject[] failObjects;

	public void Start() {
		Toggle(false);
	}

	public void Toggle(bool active) {
		quizCamera.gameObject.SetActive(active);
		if (active) {
			GameManager.Instance.cameraManager.currentCamera = quizCamera;
            GameManager.Instance.cameraManager.keepScreenAspect.mainCamera = quizCamera;
            GameManager.Instance.cameraManager.keepScreenAspect.AdjustAspect();
			animator.gameObject.SetActive(true);
			animator.Play("Intro", 0);
		} else {
			// With no current camera, the house indicators stop turning to face one.
			GameManager.Instance.cameraManager.currentCamera = null;
			animator.Play("Empty", 0);
			ToggleFailObjects(false);
			ToggleSuccessObjects(false);
		}

		for (int i = 0; i < extraObjects.Length; i++) {
			extraObjects[i].SetActive(active);
		}
	}

	public void ToggleFailObjects(bool active) {
		for (int i = 0; i < failObjects.Length; i++) {
			failObjects[i].SetActive(active);
		}
	}

	public void ToggleSuccessObjects(bool active) {
		for (int i = 0; i < successObjects.Length; i++) {
			successObjects[i].SetActive(active);
		}
	}
	
}
