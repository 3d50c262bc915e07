/*
 * Moves a barrier up and down between two heights each frame, starting downward from its scene
 * position, and makes it spin about z once it has turned at the bottom ten times. OnStart restores
 * the position captured in Awake and resets the rotation, counter and spin.
 */
using UnityEngine;

public class BarrierController : MonoBehaviour {

    [SerializeField]
    private float speedMove;

    private bool isRotate;

    [SerializeField]
    private float speedRotate;

    /// <summary>
    /// x is the lower turning height and y the upper one.
    /// </summary>
    public Vector2 minAndMaxY;

    private Vector2 startPos;

    private Vector3 dirMove;

    private int countMove;

    private void Awake() {
        dirMove = Vector3.down;
        countMove = 0;
        startPos = transform.position;
    }

    public void OnStart() {
        countMove = 0;
        isRotate = false;
        transform.position = startPos;
        transform.rotation = Quaternion.identity;
    }

    private void Update() {
        Move(Time.deltaTime * speedMove);
        if (isRotate) {
            transform.Rotate(new Vector3(0, 0, Time.smoothDeltaTime * speedRotate));
        }
    }
    public void Move(float speed) {
        if (transform.position.y <= minAndMaxY.x) {
            dirMove = Vector3.up;
            countMove++;
            // Only bottom turns are counted, so spinning starts on the tenth bounce and lasts
            // until OnStart.
            if (countMove >= 10) {
                isRotate = true;
            }
        } else if (transform.position.y >= minAndMaxY.y) {
            dirMove = Vector3.down;
        }
        transform.position = new Vector3(
            transform.position.x,
            transform.position.y + dirMove.y * speed,
            0);
    }
}
