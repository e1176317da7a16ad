/*
 * On each game start builds one projectile template: the base prefab placed at (-1000, 1000) with
 * the saved ball's visual loaded from Resources as a child, wrapped in a new ObjectPooler, then
 * deactivated. Projectile() draws from that pooler, so it needs Init to have run first.
 */
using UnityEngine;

public class ProjectilesPooler : MonoBehaviour
{
	public static ProjectilesPooler instance = null;

	[SerializeField] private GameObject projectileBasePrefab;

	ObjectPooler projectilesPooler;

	void Awake()
	{
		instance = this;
	}

	private void OnEnable()
	{
		GameController.OnGameStart += Init;
	}

	private void OnDisable()
	{
		GameController.OnGameStart -= Init;
	}

	void Init()
	{
		GameObject projectile = Instantiate(projectileBasePrefab);
		projectile.transform.position = new Vector3(-1000f, 1000f, 0f);
		// With current projectile "fireball" the path is "Prefabs/Projectiles/fireball_proj".
		GameObject projectileType = Resources.Load("Prefabs/Projectiles/" + SaveHelper.CurrentProjectile() + "_proj") as GameObject;
		GameObject instantiatedProjectileType = Instantiate(projectileType);
		instantiatedProjectileType.transform.SetParent(projectile.transform);
		instantiatedProjectileType.transform.localPosition = new Vector3(0f, 0f, 0f);
		projectilesPooler = new ObjectPooler(projectile);
		projectile.SetActive(false);
	}

	public GameObject Projectile()
	{
		return projectilesPooler.PooledObject();
	}
}
