/*
 * Spins its object every frame at speed degrees per second around its own right, forward or up
 * axis; any value other than right or forward falls through to up.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public float speed;
    public enum Direction
    {
        right, forward, up
    }

    public Direction dir;
    void Update()
    {
        if (dir == Direction.right)
        {
            transform.Rotate(Vector3.right * speed * Time.deltaTime);
        }
        else if (dir == Direction.forward)
        {
            transform.Rotate(Vector3.forward * speed * Time.deltaTime);
        }else transform.Rotate(Vector3.up * speed * Time.deltaTime);

    }
}
