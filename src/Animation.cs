/*
 * Describes one sprite-sheet animation: a texture whose frames sit side by side in a single row at
 * the full texture height, plus the seconds each frame shows and whether it loops.
 */
using Microsoft.Xna.Framework.Graphics;

namespace BailoutExtreme
{
    class Animation
    {
        Texture2D texture;
        public Texture2D Texture
        {
            get { return texture; }
        }

        float frameTime;
        public float FrameTime
        {
            get { return frameTime; }
        }

        bool isLooping;
        public bool IsLooping
        {
            get { return isLooping; }
        }

        int numframes;
        public int FrameCount
        {
            get { return numframes; }
        }

        /// <summary>
        /// Frames split the texture width evenly, so a 128-pixel-wide sheet with 2 frames gives 64,
        /// and integer division drops any remainder.
        /// </summary>
        public int FrameWidth
        {
            get { return Texture.Width / FrameCount; }
        }

        public int FrameHeight
        {
            get { return Texture.Height; }
        }

        public Animation(Texture2D texture, float frameTime, bool isLooping, int numFrames)
        {
            this.texture = texture;
            this.frameTime = frameTime;
            this.isLooping = isLooping;
            numframes = numFrames;
        }



    }
}
