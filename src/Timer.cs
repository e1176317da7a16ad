using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handles the in game timer
/// </summary>
[DisallowMultipleComponent]
[RequireComponent(typeof(Text))]
public class Timer : MonoBehaviour
{
    public delegate void TimerAction(float timeLeft);
    public delegate void FinishTimerAction();
    public static event TimerAction OnTime;
    public static event FinishTimerAction OnFinish;

    // Color when the timer is at 10 seconds:
    [SerializeField] private Color32 color10sec;
    // Color when the timer is at 5 seconds:
    [SerializeField] private Color32 color5sec;

    private float time;
    private float elapsedTime;
    private bool isRunning;

    // Timer text component:
    private Text text;

    // Time text base color:
    private Color32 baseColor;

    /// <summary>
    /// Gets a value indicating whether this <see cref="Timer"/> is running.
    /// </summary>
    /// <value><c>true</c> if is running; otherwise, <c>false</c>.</value>
    public bool IsRunning
    {
        get
        {
            return isRunning;
        }
    }

    /// <summary>
    /// Gets the time left.
    /// </summary>
    /// <value>The time left.</value>
    public float TimeLeft {
        get {
            return time;
        }
    }

    /// <summary>
    /// Gets the elapsed time.
    /// </summary>
    /// <value>The elapsed time.</value>
    public float ElapsedTime
    {
        get
        {
            return elapsedTime;
        }
    }

    // The first thing: We need to get our component:
    private void Awake ()
    {
        text = GetComponent<Text> ();
        baseColor = text.color;
    }

    private void Start()
    {
        // Until Run is called the label shows 60 seconds, whatever Run later receives.
        text.text = TimeFormatterHelper.FormatTime(Constants.GAME_DURATION);
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    public void Run(float t)
    {
        // Run clears elapsed time and the warning color, so a new run starts clean.
        elapsedTime = 0;
        text.color = this.baseColor;
        this.time = t;
        this.text.text = TimeFormatterHelper.FormatTime (this.time);
        this.isRunning = true;
    }

    /// <summary>
    /// Add time
    /// </summary>
    /// <param name="t">T.</param>
    public void AddTime(float t)
    {
        // The color is never reset here. Time added above 10 keeps any warning color until the
        // next Run.
        this.time += t;
    }

    public void Pause()
    {
        this.isRunning = false;
    }

    /// <summary>
    /// This resumes without resetting time or elapsed time. Use Run to start over.
    /// </summary>
    public void Resume()
    {
        this.isRunning = true;
    }

    // Update is called once per frame
    private void Update ()
    {
        // If not running do nothing:
        if (this.isRunning) {
            // Subtract to time:
            this.time -= Time.deltaTime;
            // The whole frame delta is counted, even on the frame that goes below zero. Elapsed
            // time can therefore pass the start value by part of a frame, and more after AddTime.
            this.elapsedTime += Time.deltaTime;

            // Check for wrong values:
            if (this.time < 0) {
                // The clamp to 0 and the stop happen before OnFinish, so listeners read TimeLeft 0
                // and IsRunning false. OnTime still fires once more with 0.
                this.time = 0;
                this.isRunning = false;
                if(OnFinish != null)
                {
                    OnFinish();
                }
            } else if (this.time < 5) {
                // The 5-second check must come first, since any value below 5 is also below 10.
                this.text.color = this.color5sec;
            } else if (this.time < 10) {
                this.text.color = this.color10sec;
            }

            // Update time value:
            if(OnTime != null)
            {
                // This fires on every running frame, including the final one at 0.
                OnTime(this.time);
            }
            this.text.text = TimeFormatterHelper.FormatTime (this.time);
        }
    }
}
