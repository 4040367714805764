using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BailoutExtreme
{
    /// <summary>
    /// Plays an Animation: keeps the current frame and draws it. A struct, so a field of this type
    /// is ready to use without being assigned.
    /// </summary>
    struct AnimationPlayer
    {
        Animation animation;

        int frameIndex;

        /// <summary>
        /// Seconds spent on the current frame.
        /// </summary>
        float time;

        public int FrameIndex
        {
            get { return frameIndex; }
        }

        /// <summary>
        /// The bottom centre of the current frame.
        /// </summary>
        public Vector2 Origin
        {
            get { return new Vector2(animation.FrameWidth / 2.0f, animation.FrameHeight); }
        }

        /// <summary>
        /// Starts an animation from its first frame, unless it is the one already playing.
        /// </summary>
        public void PlayAnimation(Animation animation)
        {
            if (this.animation == animation)
                return;

            this.animation = animation;
            frameIndex = 0;
            time = 0.0f;
        }

        /// <summary>
        /// Advances the frame every FrameTime, looping or holding the last frame, and draws it.
        /// Nothing is drawn before an animation has been played.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 position, SpriteEffects spriteEffects, Color color, float scale)
        {
            if (animation == null)
                return;

            time += (float)gameTime.ElapsedGameTime.TotalSeconds;
            while (time > animation.FrameTime)
            {
                time -= animation.FrameTime;

                if (animation.IsLooping)
                    frameIndex = (frameIndex + 1) % animation.FrameCount;
                else
                    frameIndex = Math.Min(frameIndex + 1, animation.FrameCount - 1);
            }

            Rectangle source = new Rectangle(frameIndex * animation.FrameWidth, 0, animation.FrameWidth, animation.FrameHeight);

            spriteBatch.Draw(animation.Texture, position, source, color, 0.0f, Origin, scale, spriteEffects, 0.0f);
        }
    }
}
