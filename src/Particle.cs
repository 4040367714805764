/*
 * Holds the motion, spin and lifetime of one particle that is reset in place and reused.
 * Initialize overwrites every field, Update advances it with simple per-step integration, and
 * Active reports whether its lifetime has run out. The random starting angle comes from the game's
 * RandomBetween helper.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BailoutExtreme
{
    /// <summary>
    /// A particle is a single 'entity' in a particle system
    /// </summary>
    public class Particle
    {
        #region Properties

        public Vector2 Position;
        public Vector2 Velocity;
        public Vector2 Acceleration;

        private float lifetime;
        public float Lifetime
        {
            get { return lifetime; }
            set { lifetime = value; }
        }
        private float timeSinceStart;
        public float TimeSinceStart
        {
            get { return timeSinceStart; }
            set { timeSinceStart = value; }
        }
        private float scale;
        public float Scale
        {
            get { return scale; }
            set { scale = value; }
        }
        private float rotation;
        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }
        private float rotationSpeed;
        public float RotationSpeed
        {
            get { return rotationSpeed; }
            set { rotationSpeed = value; }
        }

        /// <summary>
        /// Turns false once accumulated time reaches Lifetime, so a lifetime of 0 makes the
        /// particle inactive straight after Initialize.
        /// </summary>
        public bool Active
        {
            get { return TimeSinceStart < Lifetime; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes the particle with the reset/pooling technique.
        /// </summary>
        public void Initialize(Vector2 position, Vector2 velocity, Vector2 acceleration, float lifetime, float scale, float rotationSpeed)
        {
            Position = position;
            Velocity = velocity;
            Acceleration = acceleration;
            Lifetime = lifetime;
            Scale = scale;
            RotationSpeed = rotationSpeed;
            TimeSinceStart = 0.0f;
            // Picks a random angle in radians across one full turn, from 0 to 2π, so reused
            // particles do not all start aligned.
            Rotation = BailoutExtreme.RandomBetween(0.0f, (2 * (float)(Math.PI)));
        }

        /// <summary>
        /// Updates the particle
        /// </summary>
        /// <param name="dt">The time since the last frame, for smooth particles</param>
        public void Update(float dt)
        {
            // Velocity is updated before position, so this step's acceleration already moves the
            // particle: with acceleration (0, 100), zero velocity and dt 0.1, velocity becomes (0,
            // 10) and position moves by (0, 1).
            Velocity += Acceleration * dt;
            Position += Velocity * dt;
            Rotation += RotationSpeed * dt;
            TimeSinceStart += dt;
        }

        #endregion
    }
}
