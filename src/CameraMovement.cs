using UnityEngine;

public class CameraMovement : MonoBehaviour
{

    public Transform follow; //the Player
    private Camera cam;
    // Start is called before the first frame update
    void Start()
    {
        cam = GetComponent<Camera>();
        
    }

    // Update is called once per frame
    void Update()
    {
        // This is half the screen height at 100 pixels per unit, so 1080 px gives a size of 5.4.
        cam.orthographicSize = (Screen.height / 100f) / 2f; //pixel perfect
        {
            // Each frame the camera moves 10% of the way toward the target, offset so that z -10
            // keeps it in front of the scene.
            if (follow)
                transform.position = Vector3.Lerp(transform.position, follow.position
                    + new Vector3(0, 0.08f, -10), 0.1f); //follows the character
        }
    }
}
