using UnityEngine;

public class Service_RewardScreen : Service {

    /// <summary>
    /// Happens when the RewardScreen is first activated
    /// </summary>
    public VoidEvent rewardScreenActivated;
    /// <summary>
    /// Happens once the RewardScreen has finished and been deactivated.
    /// Use to cleanup / after a fade has happened.
    /// </summary>
    public VoidEvent rewardScreenFinished;

    /// <summary>
    /// The screen closes itself when fadeTimer fires, after 3.75 s of updates while active.
    /// </summary>
    public AutoTimer fadeTimer = new AutoTimer(3.75f, false);

    public Service_RewardScreen() {
        fadeTimer.onTimer += fadeTimer_onTimer;
    }

    public override void activate() {
        base.activate();
        Service_Sound.play(SoundsManager.requestAudioClip("ui_puzzle_complete_stinger"), SoundType.EFFECT);
        if (rewardScreenActivated != null) rewardScreenActivated();
        // Restarts the countdown on every activation.
        fadeTimer.reset();
    }

    public override void deactivate() {
        base.deactivate();
        // Stopping the timer keeps a pending tick from calling deactivate again.
        fadeTimer.stop();
        if (rewardScreenFinished != null) rewardScreenFinished();
    }

    private void fadeTimer_onTimer() {
        deactivate();
    }

    public override void update(float deltaTime) {
        base.update(deltaTime);
        // The countdown only advances while the screen is active.
        if (isActive) fadeTimer.update(deltaTime);
    }

    /// <summary>
    /// Checks to see if this service is currently active, if it is, perform the logic to deactivate it.
    ///  Otherwise, do nothing.
    /// </summary>
    public void skip() {
        if (isActive) deactivate();
    }
 
}
