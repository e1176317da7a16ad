/*
 * Moves toward the target given to Fly at the preset speed, and destroys the object once its x
 * leaves -10 to 10.
 */
using UnityEngine;

public class Spaceship : MonoBehaviour
{
    private float speed;

    private Vector3 target;

    private bool canFly;

    public float Speed
    {
        set { speed = value; }
    }

    public void Fly(Vector3 target)
    {
        this.target = target;
        canFly = true;
    }

    private void Update()
    {
        if (canFly)
        {
            float step = speed * Time.deltaTime;

            transform.position = Vector3.MoveTowards(transform.position, target, step);

            // A target inside that range leaves the ship resting there indefinitely.
            if (transform.position.x > 10f || transform.position.x < -10f)
            {
                Destroy(gameObject);
            }
        }
    }
}
