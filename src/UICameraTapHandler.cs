/*
 * Turns mouse input over this camera into tap and rollover calls on UIButtonTapMessageProxy
 * components. Each frame Update casts a ray through the cursor: on the frame the left button is
 * released it calls OnTap on the proxy that was hit, and on every other frame it tracks the
 * hovered proxy in mCurrentRolledOverButton, sending OnRollOut to the old one before OnRollOver to
 * the new.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICameraTapHandler : MonoBehaviour {
    private static readonly bool SEND_ROLLOVER_MESSAGES = true;
    private static readonly bool SHOW_TRACES = false;
	Camera attachedCamera;
	private UIButtonTapMessageProxy mCurrentRolledOverButton;
	
	void Awake() {
		devTrace("UICameraTapHandler.Awake()");
        attachedCamera = gameObject.GetComponent<Camera>();
	}

	void Update() {
		if (Input.GetMouseButtonUp(0)) {
            Ray ray = attachedCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit)) {
                // The raycast takes the nearest collider on any layer, and the hit is then dropped
                // unless its layer bit is set in this camera's culling mask. For example, layer 5
                // needs bit 1 << 5 = 32.
                if ((attachedCamera.cullingMask & (1 << hit.collider.gameObject.layer)) != 0) {
                    UIButtonTapMessageProxy button = hit.collider.gameObject.GetComponent<UIButtonTapMessageProxy>();
                    if (button != null) {
                        button.OnTap();
                    }
                }
            }
		}
        else if (SEND_ROLLOVER_MESSAGES) {
            Ray ray = attachedCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit)) {
                if ((attachedCamera.cullingMask & (1 << hit.collider.gameObject.layer)) != 0) {
                    UIButtonTapMessageProxy button = hit.collider.gameObject.GetComponent<UIButtonTapMessageProxy>();
                    if (button != null) {
                        if (mCurrentRolledOverButton != button) {
                            if (mCurrentRolledOverButton != null) {
                                mCurrentRolledOverButton.OnRollOut();
                            }
                            mCurrentRolledOverButton = button;
                            mCurrentRolledOverButton.OnRollOver();
                        }
                    }
                }
            } else {
                // Only a complete miss clears the rollover. A hit on a non-button or on a culled
                // layer leaves the current rollover in place.
                if (mCurrentRolledOverButton != null) {
                    mCurrentRolledOverButton.OnRollOut();
                    mCurrentRolledOverButton = null;
                }
            }
        }
	}
	
	/// <summary>
	/// SHOW_TRACES is false, so this logs nothing.
	/// </summary>
	static private void devTrace(string _stringToTrace) {
		if(SHOW_TRACES) { Debug.Log(_stringToTrace); } 
	}
}
