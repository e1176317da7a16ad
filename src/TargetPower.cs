/*
 * Runs the "target" power as a sequence. EnablePower shows a crosshair at the origin. Apply then
 * freezes play, the timer, the "infinite" gauge and each visible block, and the crosshair hops
 * from block to block, hitting each one with the given projectile. Targets come from the frozen
 * list, preferring the block type ComboManager currently requires. After as many hits as the saved
 * "target" level, or once no visible target is left, StopPower unfreezes everything and hides the
 * crosshair.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

[DisallowMultipleComponent]
[RequireComponent(typeof(SpriteRenderer))]
public class TargetPower : MonoBehaviour
{
	public static TargetPower instance;

	[SerializeField] private GameObject targetText;
	[SerializeField] private AudioClip snipperSound;
	[SerializeField] private GameObject particlesPrefab;

	private SpriteRenderer spriteRenderer;
	private bool powerIsEnabled;

	public bool PowerIsEnabled { get { return powerIsEnabled; } }

	private int numBlocksDestroy;
	/// <summary>
	/// Holds the blocks frozen by Apply. Each hit block is removed from it, and entries that
	/// compare equal to null are skipped when choosing.
	/// </summary>
	private List<Block> blocksList = new List<Block>();

	private void Awake()
	{
		instance = this;
		spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.enabled = false;
		targetText.SetActive(false);
	}

	private void OnEnable()
	{
		GameController.OnGameOver += OnGameOver;
	}

	private void OnDisable()
	{
		GameController.OnGameOver -= OnGameOver;
	}

	public void EnablePower()
	{
		if (!powerIsEnabled) {
			powerIsEnabled = true;
			UpdatePower();
		}
	}

	private void UpdatePower()
	{
		spriteRenderer.enabled = powerIsEnabled;
		targetText.SetActive(powerIsEnabled);

		if (powerIsEnabled == true) {
			// Each activation starts the crosshair from the world origin.
			transform.position = Vector3.zero;
		}
	}

	public void Apply(Projectile proj)
	{
		// Nothing happens after game over; OnGameOver has already cleared the power.
		if (!GameController.instance.IsGameOver) {
			targetText.SetActive(false);

			InfiniteBallsCircle.instance.Pause(true);
			GameController.instance.CanPlay = false;
			GameController.instance.CanSpawnBlocks = false;
			GameController.instance.Timer.Pause();
			numBlocksDestroy = 0;
			List<Block> blocks = GameController.instance.InGameBlocks;
			blocksList.Clear();
			// Only blocks on screen are paused and made eligible, yet StopPower later unpauses
			// every in-game block.
			for (int i = 0, len = blocks.Count; i < len; i++) {
				if (blocks[i].SpriteRenderer.isVisible) {
					blocks[i].Pause(true);
					blocksList.Add(blocks[i]);
				}
			}

			SnipperProcess(proj);
		}
	}

	private void StopPower()
	{
		InfiniteBallsCircle.instance.Pause(false);

		List<Block> blocks = GameController.instance.InGameBlocks;
		for (int i = 0, len = blocks.Count; i < len; i++) {
			blocks[i].Pause(false);
		}

		powerIsEnabled = false;
		UpdatePower();

		GameController.instance.CanPlay = true;
		GameController.instance.CanSpawnBlocks = true;
		// The timer goes on from where Apply paused it.
		GameController.instance.Timer.Resume();
	}


	private void SnipperProcess(Projectile proj)
	{
		// Together with TargetProcess this forms the loop. Each hit calls back here until the hit
		// count or the targets run out.
		Block nextBlock = NextTargetBlock(blocksList);
		if (nextBlock != null) {
			StartCoroutine(TargetProcess(nextBlock, proj));
		}
		else {
			StopPower();
		}
	}

	private Block NextTargetBlock(List<Block> blocksList)
	{
		Block blockTarget = null;

		BlockType blockRequired = ComboManager.instance.BlockTypeRequired();
		//first find a block with required blockType
		for (int i = 0; i < blocksList.Count; i++) {
			// Visibility is checked again because a block may have left the screen while the
			// crosshair was travelling.
			if (blocksList[i] != null && blocksList[i].BlockType == blockRequired && blocksList[i].SpriteRenderer.isVisible) {
				blockTarget = blocksList[i];
				break;
			}
		}
		//else find any block
		if (blockTarget == null) {
			for (int i = 0; i < blocksList.Count; i++) {
				if (blocksList[i] != null && blocksList[i].SpriteRenderer.isVisible) {
					blockTarget = blocksList[i];
					break;
				}
			}
		}

		return blockTarget;
	}

	private IEnumerator TargetProcess(Block targetBlock, Projectile proj)
	{
		Vector3 endPosition = targetBlock.transform.position;

		float sqrRemainingDistance = (transform.position - endPosition).sqrMagnitude;
		// MoveTowards lands exactly on the target, so the loop ends. At 12 units per second, a
		// 6-unit trip takes about half a second.
		while (sqrRemainingDistance > float.Epsilon) {
			Vector3 newPosition = Vector3.MoveTowards(transform.position, endPosition, 12 * Time.deltaTime);
			transform.position = newPosition;
			sqrRemainingDistance = (transform.position - endPosition).sqrMagnitude;
			yield return null;
		}

		yield return new WaitForSeconds(0.1f);

		Camera.main.GetComponent<CameraShakeOneShot>().Shake(0.1f);
		SoundManager.instance.PlaySingle(snipperSound, Random.Range(0.9f, 1.05f));
		GameObject go = Instantiate(particlesPrefab);
		ParticlesHelper.EmitParticles(this, go, transform.position, true);

		// The block is removed before the collision, so it can't be picked again even if it
		// survives the hit.
		blocksList.Remove(targetBlock);
		targetBlock.ProjectileCollision(proj);

		numBlocksDestroy++;
		// The hit count is compared with the saved level, so level 3 allows three hits, and level
		// 0 or 1 stops after the first hit.
		if (numBlocksDestroy < SavePowersHelper.PowerLevel("target")) {
			SnipperProcess(proj);
		}
		else {
			StopPower();
		}
	}

	#region OBSERVER
	/// <summary>
	/// Hides the crosshair and clears the flag, so a power armed at game over is dropped.
	/// </summary>
	private void OnGameOver()
	{
		powerIsEnabled = false;
		UpdatePower();
	}
	#endregion
}
