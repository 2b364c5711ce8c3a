/*
 * Flips the bump map through a grid of tiles by global time, setting offset and scale each frame
 * to show one tile.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimatingTexture : MonoBehaviour
{
    public int uvAnimationTileX;
    public int uvAnimationTileY;
    public float framesPerSecond;

    public AnimatingTexture()
    {
        this.uvAnimationTileX = 24;
        this.uvAnimationTileY = 1;
        this.framesPerSecond = 10f;
    }

    public virtual void Update()
    {
        int frame = (int) (Time.time * this.framesPerSecond);
        // Wraps the count so the tiles loop; with 24 by 1 tiles at 10 fps, time 3.5 gives 35, then
        // tile 11.
        frame %= this.uvAnimationTileX * this.uvAnimationTileY;
        Vector2 size = new Vector2(1f / this.uvAnimationTileX, 1f / this.uvAnimationTileY);
        int column = frame % this.uvAnimationTileX;
        Vector2 offset = new Vector2(column * size.x, (1f - size.y) - ((frame / this.uvAnimationTileX) * size.y));
        base.renderer.material.SetTextureOffset("_BumpMap", offset);
        base.renderer.material.SetTextureScale("_BumpMap", size);
    }
}
