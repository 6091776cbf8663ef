/*
 * Moves a first-person player. Update handles jumping, picks the sprint, aim or normal speeds and
 * field of view, and turns the body and camera pivot from the mouse. FixedUpdate then moves the
 * Rigidbody at the speed Update last chose. The body yaws around its up axis and the pivot
 * pitches, clamped to ±90 degrees.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    private float moveSpeed = 4f;
    private float rotationSpeed = 250f;
    private float jumpForce = 5f;
    /// <summary>
    /// xRotation holds the body's yaw and yRotation the pivot's pitch, both in degrees and carried
    /// from frame to frame.
    /// </summary>
    private float xRotation;
    private float yRotation;
    private Rigidbody rb;

    public Transform cameraTransform;
    public Transform cameraPivot;

    [SerializeField] private float zoomFOV;
    [SerializeField] private float normalFOV;
    [SerializeField] private float speedFOV;
    [SerializeField] private float aimFOV;

    public Camera cam;

    void Walk()
    {
        float x = Input.GetAxisRaw("Horizontal");
        float z = Input.GetAxisRaw("Vertical");

        // Normalizing keeps diagonal movement as fast as straight movement.
        Vector3 dir = (x * transform.right + z * transform.forward).normalized;

        // Called from FixedUpdate, where deltaTime is the fixed step; at 4 units/s and a 0.02 s
        // step, the player moves 0.08 units.
        rb.MovePosition(transform.position + dir * moveSpeed * Time.deltaTime);
    }

    void Look()
    {
        float mouseX = Input.GetAxisRaw("Mouse X");
        float mouseY = Input.GetAxisRaw("Mouse Y");

        xRotation = xRotation + mouseX * rotationSpeed * Time.deltaTime;
        yRotation = yRotation - mouseY * rotationSpeed * Time.deltaTime;

        // Keeps the pitch from going past straight up or straight down.
        yRotation = Mathf.Clamp(yRotation, -90, 90);

        transform.eulerAngles = new Vector3(transform.eulerAngles.x, xRotation, transform.eulerAngles.z);
        cameraPivot.localRotation = Quaternion.Euler(yRotation, 0, 0);
    }
    void Jump()
    {
        rb.AddForce(transform.up * jumpForce, ForceMode.Impulse);
    }

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }
    void Update()
    {
        

        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Counts as grounded when something lies within 1.1 units below the object's origin.
            if (Physics.Raycast(transform.position, -Vector3.up, 1.1f))
            {
                Jump();
            }
        }

        float desiredFOV;

        // Sprint needs Ctrl and W without aiming; aiming wins otherwise. Look below uses these
        // speeds at once, Walk on the next physics steps.
        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.W) && !Input.GetKey(KeyCode.Mouse1))
        {
            moveSpeed = 8f;
            rotationSpeed = 250f;
            desiredFOV = zoomFOV;
        }

        else if (Input.GetKey(KeyCode.Mouse1))
        {
            rotationSpeed = 150f;
            moveSpeed = 2f;
            desiredFOV = aimFOV;
        }

        else
        {
            moveSpeed = 4f;
            rotationSpeed = 250f;
            desiredFOV = normalFOV;
        }

        // Each frame moves the field of view a fraction of the way toward the target, so the zoom
        // eases in rather than snapping.
        cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, desiredFOV, Time.deltaTime * speedFOV);
        // The mouse axes are this frame's movement, so they are read once a frame.
        Look();
    }

    void FixedUpdate()
    {

        Walk();
    }
}
