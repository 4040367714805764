/*
 * Places a fixed store sprite at a given position. The constructor stores the position and calls
 * LoadContent, which loads the store texture and derives a collision box from the frame size. Each
 * Update hands the animation to the AnimationPlayer without moving the store, and Draw renders it
 * at half scale. BoundingRectangle turns the box into world space by subtracting the sprite origin
 * from StorePos and adding the box offsets.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Audio;

namespace BailoutExtreme
{
    class Store
    {
        ContentManager content;
        AnimationPlayer sprite;

        Animation storeAnimation;

        Vector2 storeposition;

        Rectangle localBounds;

        public Vector2 StorePos
        {
            get { return storeposition; }
            set { storeposition = value; }
        }

        /// <summary>
        /// Gets a rectangle which bounds this enemy in world space.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                int left = (int)Math.Round(StorePos.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(StorePos.Y - sprite.Origin.Y) + localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }

        public Store(ContentManager Content, Vector2 startingloc)
        {
            content = Content;
            StorePos = startingloc;
            LoadContent();
        }

        public void Update(GameTime gameTime)
        {
            // Hands the animation to the player each frame; the store never moves.
            sprite.PlayAnimation(storeAnimation);

        }

        public void LoadContent()
        {
            storeAnimation = new Animation(content.Load<Texture2D>("GameImages/store"), 0.1f, true, 1);
            // The box is half the frame in each dimension, centered horizontally and flush with
            // the bottom; e.g. a 200x100 frame gives a 100x50 box at left 50, top 50.
            int width = (int)(storeAnimation.FrameWidth * 0.5);
            int left = (storeAnimation.FrameWidth - width) / 2;
            int height = (int)(storeAnimation.FrameHeight * 0.5);
            int top = storeAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);
        }

        /// <summary>
        /// Drawn at scale 0.5 with no flip and a white tint, which leaves the colors unchanged.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Draw that sprite.
            sprite.Draw(gameTime, spriteBatch, storeposition, SpriteEffects.None, Color.White, .5f);
        }
    }
}
