/*
 * Debug panel for typing in the camera zoom factor. Start shows the current zoom, and text changes
 * are parsed with the invariant culture and applied while the object is enabled.
 */
using System.Globalization;
using UnityEngine;

public class MainCameraScaler : MonoBehaviour
{
	[SerializeField] private tk2dCamera _camera;

	[SerializeField] private TextMeshProInput _textInput;


	private void Awake()
	{
		// The panel starts hidden, so its Start runs only once it is first enabled.
		gameObject.SetActive(false);
	}

	private void Start()
	{
		_textInput.Text = _camera.ZoomFactor.ToString(CultureInfo.InvariantCulture);
	}

	private void OnTextChange(string newText)
	{
		if (float.TryParse(newText, NumberStyles.Float, CultureInfo.InvariantCulture, out var zoom)) _camera.ZoomFactor = zoom;
	}

	private void OnEnable()
	{
		_textInput.OnTextChanged += OnTextChange;
	}

	private void OnDisable()
	{
		_textInput.OnTextChanged -= OnTextChange;
	}
}
