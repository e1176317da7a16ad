/*
 * Spawns a prefab every 1 to 15 seconds through a self-restarting coroutine, at a random height.
 * It starts at a random side bound and flies horizontally to one unit past the opposite bound.
 */
using System.Collections;
using UnityEngine;

public class SpaceshipsManager : MonoBehaviour
{
    [SerializeField]
    private GameObject spaceShipPrefab;

    [SerializeField]
    private float xPosMin = -10f;

    [SerializeField]
    private float xPosMax = 10f;

    [SerializeField]
    private float yPosMin = 2.5f;

    [SerializeField]
    private float yPosMax = 5f;

    private void Start()
    {
        StartCoroutine(SpawnSpaceshipCoroutine());
    }

    private IEnumerator SpawnSpaceshipCoroutine()
    {
        yield return new WaitForSeconds(Random.Range(1f, 15f));

        SpawnSpaceship();

        StartCoroutine(SpawnSpaceshipCoroutine());
    }

    private void SpawnSpaceship()
    {
        GameObject currentSpaceShip = Instantiate(spaceShipPrefab);

        Vector3 tempPos = currentSpaceShip.transform.position;

        tempPos.y = Random.Range(yPosMin, yPosMax);

        float speed = Random.Range(2f, 3f);
        currentSpaceShip.GetComponent<Spaceship>().Speed = speed;

        // With the defaults this is x 11, which lies beyond the x 10 where Spaceship destroys
        // itself.
        Vector3 finalPos = new Vector3(xPosMax + 1f, tempPos.y);

        var side = Random.Range(0, 2);

        if (side == 0)
            tempPos.x = xPosMin;
        else
        {
            tempPos.x = xPosMax;

            // Negating the x scale mirrors the right-side ship. Negating finalPos then sends it to
            // -11 with the defaults.
            Vector3 temp = currentSpaceShip.transform.localScale;
            temp.x *= -1f;
            currentSpaceShip.transform.localScale = temp;

            finalPos.x *= -1f;
        }

        currentSpaceShip.transform.position = tempPos;

        currentSpaceShip.GetComponent<Spaceship>().Fly(finalPos);
    }
}
