/*
 * A label for one house that reads its number from its own text, registers with the indicator
 * manager and, while shown, turns to face the current camera.
 */
using UnityEngine;

public class HouseIndicator : MonoBehaviour
{
	public CameraManager cameraManager;
	public TextMesh text;

	internal int houseNumber;
	internal SpriteRenderer sprite;

	public bool activeSelf {
		get {
			return gameObject.activeSelf;
		}
	}

	public void Start() {
		if (text == null) {
			text = GetComponentInChildren<TextMesh>();
		}
		sprite = GetComponent<SpriteRenderer>();

		SetActive(false);

		// Throws if the label text is not a plain integer.
		houseNumber = int.Parse(text.text);
		// The manager's list already exists: the manager makes it in Awake.
		GameManager.Instance.houseIndicatorManager.indicators.Add(this);
	}

	/// <summary>
	/// Only the sprite and text are hidden, so Update keeps running and activeSelf still reports
	/// true.
	/// </summary>
	internal void SetActive(bool active) {
		sprite.enabled = active;
		text.gameObject.SetActive(active);
	}

	public void Update() {
		if (sprite.enabled && cameraManager.currentCamera != null) {
			transform.LookAt(cameraManager.currentCamera.transform);
			Vector3 euler = transform.eulerAngles;
			euler.x = 0.0f;
			euler.z = 0.0f;
			transform.eulerAngles = euler;
		}
	}
}
