/*
 * Shows one tile of a grid texture sheet on the main texture each frame, timing tiles from its own
 * start and, when loop is off, stopping after one pass.
 */
using System;
using UnityEngine;

[Serializable]
public class UvFlipbookAnimator : MonoBehaviour
{
    public int uvAnimationTileX;
    public int uvAnimationTileY;
    public float framesPerSecond;
    public bool playing;
    public bool loop;
    public float startTime;

    public UvFlipbookAnimator()
    {
        this.uvAnimationTileX = 24;
        this.uvAnimationTileY = 1;
        this.framesPerSecond = 10f;
        this.playing = true;
    }

    public virtual void Update()
    {
        if (this.playing)
        {
            // A zero startTime marks an unstarted run, so the first playing frame records the
            // start.
            if (this.startTime == 0)
            {
                this.startTime = Time.time;
            }
            int frame = (int) ((Time.time - this.startTime) * this.framesPerSecond);
            frame %= this.uvAnimationTileX * this.uvAnimationTileY;
            Vector2 size = new Vector2(1f / this.uvAnimationTileX, 1f / this.uvAnimationTileY);
            int column = frame % this.uvAnimationTileX;
            Vector2 offset = new Vector2(column * size.x, (1f - size.y) - ((frame / this.uvAnimationTileX) * size.y));
            base.renderer.material.SetTextureOffset("_MainTex", offset);
            base.renderer.material.SetTextureScale("_MainTex", size);
            // With 24 tiles at 10 fps this stops on tile 23, 2.3 seconds in; resetting startTime
            // lets setting playing again restart from tile 0.
            if (!this.loop && (frame >= ((this.uvAnimationTileX * this.uvAnimationTileY) - 1)))
            {
                this.playing = false;
                this.startTime = 0;
            }
        }
    }
}
