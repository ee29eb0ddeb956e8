using UnityEngine;

public class BallUserControl : MonoBehaviour
{
    private Ball ball;                            // Reference to the ball controller.
    private Vector3 move;
    private Transform cam;                        // A reference to the main camera in the scenes transform
    private Vector3 camForward;                   // The current forward direction of the camera
    private bool jump;                            // whether the jump button is currently pressed


    private void Awake()
    {
        // Set up the reference.
        ball = GetComponent<Ball>();

        // get the transform of the main camera
        if (Camera.main != null)
        {
            cam = Camera.main.transform;
        }
        else
        {
            Debug.LogWarning(
                "Warning: no main camera found. Ball needs a Camera tagged \"MainCamera\", for camera-relative controls.");
            // we use world-relative controls in this case, which may feel different.
        }
        
    }

    
    private void Update()
    {
        // Get the axis and jump input.
        jump = CrossPlatformInput.GetButton("Jump");

        // Read input
        float h = CrossPlatformInput.GetAxis("Horizontal");
        float v = CrossPlatformInput.GetAxis("Vertical");

        // calculate move direction
        if (cam != null)
        {
            // calculate camera relative direction to move
            camForward = Vector3.Scale(cam.forward, new Vector3(1, 0, 1)).normalized;
            // Normalizing gives every non-zero input length 1. Diagonals are no faster, but a
            // slight stick tilt (h = 0.1) also gives full length.
            move = (v*camForward + h*cam.right).normalized;
        }
        else
        {
            // we use world-relative directions in the case of no main camera
            move = (v*Vector3.forward + h*Vector3.right).normalized;
        }
    }


    /// <summary>
    /// Input is sampled in Update and applied here on the physics step. The last sampled move and
    /// jump are used until the next Update.
    /// </summary>
    private void FixedUpdate()
    {
        // Call the Move function of the ball controller
        ball.Move(move, jump);
    }
}
