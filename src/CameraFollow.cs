/*
 * Each frame, places the camera at the target plus offset on the enabled axes and eases its
 * rotation to face the target. Crash switches the target to the hips and freezes x and z.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

    public Transform player;
    public Transform hips;
    [Header("Camera Follow Axis")]
    public bool x = true;
    public bool y = true;
    public bool z = true;
    [Header("Camera Offset")]
    public Vector3 cameraOffset;
    private bool _crashed;

    public void Crash() {
        z = false;
        player = hips;
        x = false;
        _crashed = true;
    }

    // Update is called once per frame
    void Update() {

        var newCameraPos = player.position + cameraOffset;
        if (!x) {
            newCameraPos.x = transform.position.x;
        }

        if (!y) {
            newCameraPos.y = transform.position.y;
        }

        if (!z) {
            newCameraPos.z = transform.position.z;
        }

        if (_crashed) {
            // Halving the kept x pulls the camera toward world x 0. At x 8 the goal is 4,
            // approached by a 2·deltaTime fraction each frame.
            newCameraPos.x /= 2;
            transform.position = Vector3.Lerp(transform.position, newCameraPos, 2 * Time.deltaTime);
        }
        else {
            transform.position = newCameraPos;
        }

        var lookRotation = Quaternion.LookRotation(player.transform.position - transform.position);
        transform.rotation =
            Quaternion.Slerp(transform.rotation,
                lookRotation,
                5 * Time.deltaTime);
    }
}
