/*
 * Builds the ball shop from a fixed catalogue of fourteen ball ids with string costs, filled in
 * Awake, then in Start spawns one prefab child per entry and gives its Product component that id
 * and cost. Ownership comes from SaveProductHelper, the selected ball from SaveHelper, and the
 * owned count is shown as "owned/total". Each Product.OnBuy event recounts the children; 6 owned
 * balls grants the target power once and 10 unlocks a projectile achievement.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CollectionManager : MonoBehaviour
{
	public static CollectionManager instance = null;

	[SerializeField] private GameObject ballProductPrefab;
	[SerializeField] private AudioClip buySound;
	[SerializeField] private AudioClip cantBuySound;
	[SerializeField] private GameObject buyParticles;
	[SerializeField] private AudioClip setCurrentBallSound;
	[SerializeField] private Text ballsOwnedText;

	/// <summary>
	/// The spawned Product whose id matches the saved current projectile; stays null if no
	/// catalogue entry matches it.
	/// </summary>
	private Product currentBall;

	private struct BallProduct
	{
		public string id;
		public string cost;
	}

	private List<BallProduct> ballProducts = new List<BallProduct>();

	public AudioClip BuySound { get { return buySound; } }
	public AudioClip CantBuySound { get { return cantBuySound; } }
	public GameObject BuyParticles { get { return buyParticles; } }
	public AudioClip SetCurrentBallSound { get { return setCurrentBallSound; } }
	public Product CurrentBall { get { return currentBall; } set { currentBall = value; } }

	void Awake()
	{
		instance = this;
		// Filling the catalogue in Awake means it is complete before Start spawns the children
		// from it.
		Init();
	}

	void Init()
	{
		AddBallProduct("simpleball", "1");
		AddBallProduct("verysimpleball", "1");

		AddBallProduct("square", "50");
		AddBallProduct("triangle", "50");

		AddBallProduct("spaceship", "100");
		AddBallProduct("tennisball", "100");
		AddBallProduct("soccerball", "100");
		AddBallProduct("soccerballneon", "100");

		AddBallProduct("blueball", "150");
		AddBallProduct("orangeball", "150");

		AddBallProduct("rainbow", "200");
		AddBallProduct("fireball", "200");
		AddBallProduct("pinkball", "200");
		AddBallProduct("lightningorb", "200");
	}

	void Start()
	{
		UpdateCollection();
	}

	private void OnEnable()
	{
		Product.OnBuy += OnBuy;
	}

	private void OnDisable()
	{
		Product.OnBuy -= OnBuy;
	}

	void AddBallProduct(string id, string cost)
	{
		BallProduct prod;
		prod.id = id;
		prod.cost = cost;
		ballProducts.Add(prod);
	}

	void UpdateCollection()
	{
		string currentBallId = SaveHelper.CurrentProjectile();

		int ballsOwned = 0;

		for (int i = 0; i < ballProducts.Count; i++)
		{
			GameObject product = Instantiate(ballProductPrefab);
			product.transform.SetParent(transform);
			product.transform.localScale = new Vector3(1f, 1f, 1f);

			Product p = product.GetComponent<Product>();
			p.ProductId = ballProducts[i].id;
			p.Cost = ballProducts[i].cost;

			// SaveHelper.CurrentProjectile falls back to "simpleball", which is in the catalogue,
			// when the saved id is not unlocked.
			if (p.ProductId == currentBallId)
			{
				currentBall = p;
			}

			if (SaveProductHelper.IsUnlock(p.ProductId))
			{
				ballsOwned++;
			}
		}

		// With 3 unlocked ids among the 14 entries the text reads "3/14".
		ballsOwnedText.text = ballsOwned + "/" + ballProducts.Count;
	}

	void OnBuy()
	{
		int ballsOwned = 0;

		// Recounts from the spawned children rather than the catalogue; GetComponentsInChildren
		// skips inactive children by default.
		Product[] products = GetComponentsInChildren<Product>();
		for (int i = 0; i < products.Length; i++)
		{
			if (SaveProductHelper.IsUnlock(products[i].ProductId))
			{
				ballsOwned++;
			}
		}

		ballsOwnedText.text = ballsOwned + "/" + products.Length;

		// The level check stops later purchases from raising the target power again once it has
		// level 1 or more.
		if (ballsOwned >= 6 && SavePowersHelper.PowerLevel("target") < 1)
		{
			SavePowersHelper.UpgradePower("target");
			PowersCollection.instance.Reinit();
		}

		if (ballsOwned >= 10)
		{
			AchievementsHelper.UnlockProjectile();
		}
	}
}
