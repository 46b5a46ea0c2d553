/// <summary>
/// Applies a landscape-specific viewport rect and field of view to the attached camera when the
/// screen is wider than tall; portrait keeps the camera's own settings.
/// </summary>
[System.Serializable]
[UnityEngine.RequireComponent(typeof(UnityEngine.Camera))]
public class ViewPortForLandscape : UnityEngine.MonoBehaviour {
    public UnityEngine.Rect rectInLandscape;

    public float fov;

    public ViewPortForLandscape() {
        }

    /// <summary>
    /// Checked once at Start, so a later orientation change does not update the camera.
    /// </summary>
    public virtual void Start() {
            if ((UnityEngine.Screen.width > UnityEngine.Screen.height)) {
                var _camera = (this.GetComponent(typeof(UnityEngine.Camera)) as UnityEngine.Camera);
                _camera.rect = rectInLandscape;
                _camera.fieldOfView = fov;
            }
        }

    public virtual void Update() {
        }

    public virtual void Main() {
        }
}
