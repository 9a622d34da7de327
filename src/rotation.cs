using UnityEngine;

public class rotation : MonoBehaviour {


void Start () {

}

// Update is called once per frame
void Update () {
// Turns 20 degrees per second about world up, negative for the opposite direction, independent of
// frame rate.
transform.Rotate(Vector3.up * 20 * -Time.deltaTime, Space.World);
}
}
