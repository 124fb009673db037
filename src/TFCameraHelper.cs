/*
 * Each frame, even in the editor, gives shaders the inverse of this object's roll as _TFCR.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TFCameraHelper : MonoBehaviour {
	private void Update() {
		Shader.SetGlobalMatrix ("_TFCR", Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(transform.rotation.eulerAngles.z, Vector3.forward), Vector3.one).inverse);
	}
}
