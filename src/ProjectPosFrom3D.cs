using UnityEngine;
/// <summary>
/// project 3d points to 2d space
/// </summary>
public class ProjectPosFrom3D : MonoBehaviour {

    [SerializeField] private GameObject _target;
    [SerializeField] private Camera _camera;

    private Transform _transform;
    private Transform _targetTransform;

	void Start () {
        _transform = transform;
        _targetTransform = _target.transform;
	}
    
    public void RefreshPos(Vector2 pos) {
        // Projects through the camera, so the result is in screen pixels; the own Z
        // is kept for draw order.
        Vector3 rPos = _camera.WorldToScreenPoint(_targetTransform.position);
        _transform.position = new Vector3(rPos.x, rPos.y, _transform.position.z);
    }
}
