/*
 * Drives the radial gauge of the power saved under "infinite". AddTime fills a countdown capped at
 * that power's level plus one second, and Update drains it while not paused and mirrors it in the
 * Image fill. The Animator's "Power" flag stays on until the countdown reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
[RequireComponent(typeof(Image))]
[RequireComponent(typeof(Animator))]
public class InfiniteBallsCircle : MonoBehaviour
{
	public static InfiniteBallsCircle instance;

	private Image image;
	private Animator animator;
	private float time;
	private bool pause;
	private float maxTime = 1;

	public float TimeLeft { get { return time; } }

	private void Awake()
	{
		instance = this;
		image = GetComponent<Image>();
		animator = GetComponent<Animator>();
	}

	private void Start()
	{
		maxTime = SavePowersHelper.PowerLevel("infinite") + 1;
	}

	private void Update()
	{
		// TargetPower sets pause during its sequence, which freezes the drain without touching the
		// remaining time.
		if (time > 0 && !pause) {
			time -= Time.deltaTime;
			if (time < 0) {
				animator.SetBool("Power", false);
				time = 0;
			}
			// At level 2 the cap is 3, so 1.5 seconds left shows a half-filled circle.
			image.fillAmount = time / maxTime;
		}
	}

	public void AddTime(float t)
	{
		// The pickup may have just unlocked the power, so capacity follows its level now.
		maxTime = SavePowersHelper.PowerLevel("infinite") + 1;
		time += t;
		if (time > maxTime) {
			time = maxTime;
		}
		animator.SetBool("Power", true);
	}

	public void Pause(bool isPaused)
	{
		pause = isPaused;
	}
}
