/*
 * Pans the camera with arrow or WASD keys at speed units per second and sets the orthographic size
 * from the shared zoom. It also clamps the position to the area the map's tiles cover.
 */
using UnityEngine;

public class cameramove : MonoBehaviour
{
    public global MyGlobalVariables;
    public float speed =5;
    public Camera MyCamera;

    // Update is called once per frame
    void Update()
    {
        // zoom runs from 0.5 to 2, so the size ranges from 2.5 to 10.
        MyCamera.orthographicSize = MyGlobalVariables.zoom*5;
        if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
        {
            transform.Translate(speed * Time.deltaTime, 0, 0);
        }
        if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
        {
            transform.Translate(-speed * Time.deltaTime, 0, 0);
        }
        if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))
        {
            transform.Translate(0, -speed * Time.deltaTime, 0);
        }
        if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W))
        {
            transform.Translate(0, speed * Time.deltaTime, 0);
        }

        // Tiles reach roughly ±mapsize/2 in y and ±mapsize in x, hence the unequal bounds;
        // mapsize/2 is integer division, so mapsize 9 limits y to 4.
        if (transform.position.y > MyGlobalVariables.mapsize/2)
        {
            transform.position = new Vector3(transform.position.x, MyGlobalVariables.mapsize/2, transform.position.z);
        }
        if (transform.position.y < -MyGlobalVariables.mapsize/2)
        {
            transform.position = new Vector3(transform.position.x, -MyGlobalVariables.mapsize/2, transform.position.z);
        }

        if (transform.position.x > MyGlobalVariables.mapsize)
        {
            transform.position = new Vector3(MyGlobalVariables.mapsize, transform.position.y, transform.position.z);
        }
        if (transform.position.x < -MyGlobalVariables.mapsize)
        {
            transform.position = new Vector3(-MyGlobalVariables.mapsize, transform.position.y, transform.position.z);
        }
    }
}
