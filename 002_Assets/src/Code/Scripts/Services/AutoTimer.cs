/// <summary>
/// Frame-driven timer that starts stopped until reset. Update adds elapsed time and fires onTimer
/// at most once per call when duration is reached; a non-repeating timer then stops.
/// </summary>
public class AutoTimer
{
	public VoidEvent onTimer;

	private float duration;
	private bool repeat;
	private float elapsed;
	private bool running;

	public AutoTimer(float duration, bool repeat)
	{
		this.duration = duration;
		this.repeat = repeat;
	}

	public void reset()
	{
		elapsed = 0;
		running = true;
	}

	public void stop()
	{
		running = false;
	}

	public void update(float deltaTime)
	{
		if (!running)
		{
			return;
		}
		elapsed += deltaTime;
		if (elapsed >= duration)
		{
			// Subtracting instead of zeroing keeps the overshoot: with duration 1 and elapsed 1.3,
			// 0.3 carries toward the next tick.
			elapsed -= duration;
			running = repeat;
			if (onTimer != null)
			{
				onTimer();
			}
		}
	}
}
