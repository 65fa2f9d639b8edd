/*
 * A test mover: every frame it moves a CharacterController from the horizontal and vertical input
 * axes at speed times ten, and pushes whatever it bumps into with a small force.
 */
using UnityEngine;

public class CCTest : MonoBehaviour
{
    CharacterController cc;
    private float speed = 3f;
    private float hor, ver;

    private void Start()
    {
        cc = GetComponent<CharacterController>();
    }

    private void Update()
    {
        hor = Input.GetAxis("Horizontal");
        ver = Input.GetAxis("Vertical");
        cc.SimpleMove(new Vector3(hor, 0, ver) * speed * 10);
    }

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        Debug.Log("onControllerConlliderHit");
        hit.transform.GetComponent<Rigidbody>().AddForce(Vector3.one);
    }
}
