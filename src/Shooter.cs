/*
 * Turns touches into shots and tracks the remaining projectile count. A game start refills the
 * count, disables multi-touch and registers for input; each touch fires a normal shot or, when the
 * target power is on, a sniper shot. Combos, a finished rewarded ad and the tutorial add
 * projectiles, and every change is broadcast through OnProjectilesNumberChange. When the count
 * runs out, a delayed check chooses between game over and offering a rewarded ad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

[DisallowMultipleComponent]
public class Shooter : MonoBehaviour, IInputListener
{
	public delegate void IntAction(int number);
	public static event IntAction OnProjectilesNumberChange;

	[SerializeField] private List<AudioClip> sounds;

	private int projectilesNum;
	/// <summary>
	/// Set when the ad popup is offered; nothing in this class clears it, so each Shooter offers it
	/// at most once.
	/// </summary>
	private bool rewardedAdDisplayed;
    /// <summary>
    /// Recorded per shot so the ad offer is skipped when the final shot was a sniper shot.
    /// </summary>
    private bool lastShotIsSniper;

    void OnEnable()
	{
		GameController.OnGameStart += OnGameStart;
		ComboManager.OnCombo += OnCombo;
		ProjectilesRewardedAdPopup.OnRewardedVideoFinished += OnRewardedVideoFinished;
		Tutorial.OnReinitProjectiles += ReinitProjectiles;
	}

	void OnDisable()
	{
		GameController.OnGameStart -= OnGameStart;
		ComboManager.OnCombo -= OnCombo;
		ProjectilesRewardedAdPopup.OnRewardedVideoFinished -= OnRewardedVideoFinished;
		Tutorial.OnReinitProjectiles -= ReinitProjectiles;
	}

	void OnGameStart()
	{
		projectilesNum = Constants.PROJECTILES_NUMBER;

		if (OnProjectilesNumberChange != null)
		{
			OnProjectilesNumberChange(projectilesNum);
		}

		Input.multiTouchEnabled = false;
		InputManager.instance.AddInputListener(this);
	}

	void ReinitProjectiles()
	{
		projectilesNum = Constants.PROJECTILES_NUMBER;

		if (OnProjectilesNumberChange != null)
		{
			OnProjectilesNumberChange(projectilesNum);
		}
	}

	void Shoot(Vector3 touchPosition)
	{
		if (projectilesNum > 0 && GameController.instance.CanPlay)
		{
			bool validShot = false;

			if (TargetPower.instance.PowerIsEnabled)
			{
				// Sniper Shot
				GameObject projectile = ProjectilesPooler.instance.Projectile();
				Projectile projectileComponent = projectile.GetComponent<Projectile>();
				TargetPower.instance.Apply(projectileComponent);
				validShot = true;
                lastShotIsSniper = true;
            }
			else
			{
				// Touches at y 4 or above are ignored for normal shots, and the count is then left
				// unchanged.
				if (touchPosition.y < 4f)
				{
					validShot = true;
					ShootProjectile(touchPosition.x);
				}
			}

			// While InfiniteBallsCircle still has time left, shots cost nothing.
			if (validShot && InfiniteBallsCircle.instance.TimeLeft <= 0f)
			{
				projectilesNum--;
			}

			// Raised even for an ignored touch, with the unchanged count.
			if (OnProjectilesNumberChange != null)
			{
				OnProjectilesNumberChange(projectilesNum);
			}

			if (projectilesNum < 1)
			{
                StartCoroutine(NoProjectilesCoroutine());
			}
		}
	}

	void ShootProjectile(float posX)
	{
        lastShotIsSniper = false;

		GameObject projectile = ProjectilesPooler.instance.Projectile();
		projectile.transform.position = new Vector3(posX, transform.position.y, 0f);
		Projectile projectileComponent = projectile.GetComponent<Projectile>();
		projectile.SetActive(true);
		SoundManager.instance.RandomizeSfx(sounds);
		projectile.GetComponent<Rigidbody2D>().AddForce(projectileComponent.Impulsion);
	}

	void OnCombo(int comboPoints, int comboBlocks)
	{
		if (GameController.instance.CanPlay)
		{
			projectilesNum += comboBlocks;

			if (OnProjectilesNumberChange != null)
			{
				OnProjectilesNumberChange(projectilesNum);
			}
		}
	}

	void OnRewardedVideoFinished()
	{
		projectilesNum += Constants.REWARDED_AD_PROJECTILES;

		if (OnProjectilesNumberChange != null)
		{
			OnProjectilesNumberChange(projectilesNum);
		}
	}

    IEnumerator NoProjectilesCoroutine()
    {
        // Outside the tutorial the count is checked again after two seconds, so a combo refill
        // during the wait cancels the game over.
        yield return new WaitForSeconds(2f);

        if (GameData.isTutorial)
        {
        	// In the tutorial the player always gets 5 more projectiles instead of losing.
        	projectilesNum += 5;

			if (OnProjectilesNumberChange != null)
			{
				OnProjectilesNumberChange(projectilesNum);
			}
        }
        else
        {
	        if (projectilesNum < 1)
	        {
				bool gameOver = true;

	        	if (!lastShotIsSniper && !rewardedAdDisplayed && GameController.instance.Timer.TimeLeft > 14f && Advertisement.IsReady("rewardedVideo"))
	        	{
		        	// Random.Range with ints excludes the upper bound, so 0..3 gives a 1 in 4
		        	// chance of offering the ad.
		        	int random = Random.Range(0, 4);
	        		
	        		if (random == 0)
	        		{
						gameOver = false;
	        		}
	        	}

	        	if (gameOver)
	        	{
	        		GameController.instance.GameOver();
	        	}
	        	else
	        	{
					rewardedAdDisplayed = true;
					GameController.instance.ProjectilesRewardedAd();
	        	}
	        }
        }
    }

	#region IInputListener implementation

	public void OnTouchBegan(int touchFingerId, Vector3 touchPosition)
	{
		Shoot(touchPosition);
	}

	public void OnTouchCanceled(int touchFingerId, Vector3 touchPosition)
	{
	}

	public void OnTouchEnded(int touchFingerId, Vector3 touchPosition)
	{
	}

	public void OnTouchMoved(int touchFingerId, Vector3 touchPosition)
	{
	}

	#endregion
}
