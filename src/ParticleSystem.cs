using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.Collections.Generic;
using System;

namespace BailoutExtreme
{
    /// <summary>
    /// Encapsulates a particle system that can simulate smoke, explosions, etc.
    /// </summary>
    public class ParticleSystem
    {
        #region Constructors

        /// <summary>
        /// Constructs a new particle system using an initalizer.
        /// </summary>
        /// <param name="Content">The ContentManager to use for loading content.</param>
        public ParticleSystem(ContentManager Content)
        {
            // Must be set before Initialize, because LoadContent loads the texture through this
            // manager.
            content = Content;
            Initialize();
        }

        #endregion

        #region Fields and Constants

        /// <summary>
        /// The amount we use to identify when particle will sort against other particles.
        /// </summary>
        public const int AlphaBlendDrawOrder = 100;
        /// <summary>
        /// The amount we use to identify when particle will sort against other particles.
        /// </summary>
        public const int AdditiveDrawOrder = 200;

        /// <summary>
        /// The SpriteBatch object that should be used to draw the particles.
        /// </summary>
        private SpriteBatch spriteBatch;
        private ContentManager content;

        /// <summary>
        /// Time in-between animating puffs of smoke.
        /// </summary>
        public float timeTillPuff = 0.0f;
        /// <summary>
        /// Controls how often the initializer and launches particles.
        /// </summary>
        public float TimeBetweenSmokePlumePuffs = 0.5f;

        private Texture2D texture;
        private Vector2 origin;

        /// <summary>
        /// All of our particles.
        /// </summary>
        private Particle[] particles;
        /// <summary>
        /// Our queue of free particles.
        /// </summary>
        private Queue<Particle> freeParticles;

        /// <summary>
        /// Gets how many particles are availible for use.
        /// </summary>
        public int FreeParticleCount { get { return freeParticles.Count; } }

        /// <summary>
        /// Minimum number of particles initalized each puff.
        /// </summary>
        protected int minNumParticles;
        /// <summary>
        /// Maximum number of particles initalized each puff.
        /// </summary>
        protected int maxNumParticles;
        /// <summary>
        /// Filepath to the texture.
        /// </summary>
        protected string textureFilename;
        /// <summary>
        /// The minimum speed a particle can initially launch at.
        /// </summary>
        protected float minInitialSpeed;
        /// <summary>
        /// The maximum speed a particle can initially launch at.
        /// </summary>
        protected float maxInitialSpeed;
        /// <summary>
        /// The minimum acceleration of a particle.
        /// </summary>
        protected float minAcceleration;
        /// <summary>
        /// The maximum acceleration of a particle.
        /// </summary>
        protected float maxAcceleration;
        /// <summary>
        /// The minimum rotation speed of a particle.
        /// </summary>
        protected float minRotationSpeed;
        /// <summary>
        /// The maximum rotation speed of a particle.
        /// </summary>
        protected float maxRotationSpeed;
        /// <summary>
        /// The minimum duration a particle can exist.
        /// </summary>
        protected float minLifetime;
        /// <summary>
        /// The maximum duration a particle can exist.
        /// </summary>
        protected float maxLifetime;
        /// <summary>
        /// The minimum scale of a particle.
        /// </summary>
        protected float minScale;
        /// <summary>
        /// The maximum scale of a particle.
        /// </summary>
        protected float maxScale;
        /// <summary>
        /// The blend mode we determine when drawing the particles.
        /// </summary>
        protected SpriteBlendMode spriteBlendMode;
        #endregion
        /// <summary>
        /// Initializes constants used in particle initialization.
        /// </summary>
        public void Initialize()
        {
            // InitializeConstants must run first: LoadContent needs textureFilename, and the pool
            // below is sized from maxNumParticles.
            InitializeConstants();
            LoadContent();

            // first we need to create the particle array, and create 
            // the particle queue. 
            particles = new Particle[maxNumParticles];
            // Every particle starts free; the pool never grows afterwards, so maxNumParticles at
            // this point (75) caps how many can be alive at once.
            freeParticles = new Queue<Particle>(maxNumParticles);

            // For each index of particles, create the particle itself, then 
            // we queue the freshly created particle.
            for (int i = 0; i < particles.Length; ++i)
            {
                particles[i] = new Particle();
                freeParticles.Enqueue(particles[i]);
            }
        }
        /// <summary>
        /// Initialize the constants we define only one time.
        /// These values can still be edited later, but this is
        /// ideal for dety params.
        /// </summary>
        protected void InitializeConstants()
        {
            // Content asset name, read by LoadContent straight after this method.
            textureFilename = "smoke";
            minInitialSpeed = 5;
            maxInitialSpeed = 40;

            minAcceleration = 0.0f;
            maxAcceleration = 0.0f;

            minLifetime = 4.0f;
            maxLifetime = 6.0f;

            minScale = 0.05f;
            maxScale = 0.25f;

            minNumParticles = 7;
            // Sizes the pool as well as the per-puff range. InitializeParticle later sets this to
            // 25 for later puffs, but the pool keeps its 75 slots.
            maxNumParticles = 75;

            // Plus or minus pi/8, which is 22.5 degrees.
            minRotationSpeed = -MathHelper.PiOver4 / 2.0f;
            maxRotationSpeed = MathHelper.PiOver4 / 2.0f;

            // smoke is alpha-blended (usually), while fire is drawn additively.
            spriteBlendMode = SpriteBlendMode.AlphaBlend;
        }

        private void LoadContent()
        {
            texture = content.Load<Texture2D>(textureFilename);

            // The origin is the center of the texture.
            origin.X = texture.Width / 2;
            // Integer division, so odd sizes round down; a 65-pixel-wide texture gets an X origin
            // of 32.
            origin.Y = texture.Height / 2;
        }

        /// <summary>
        /// Initalize a new set of particles .
        /// </summary>
        /// <param name="where">Where do you want the system located.</param>
        public void AddParticles(Vector2 where)
        {
            // the number of particles we want for this effect is a random number
            // somewhere between the two constants specified by the subclassed effect.
            int numParticles = BailoutExtreme.Random.Next(minNumParticles, maxNumParticles);

            // create that many particles, if you can.
            for (int i = 0; i < numParticles && freeParticles.Count > 0; ++i)
            {
                // grab a particle from the freeParticles queue, and Initialize it.
                Particle p = freeParticles.Dequeue();
                // The loop also stops when the queue is empty, so on a busy screen a puff may
                // launch fewer particles than requested and the rest are dropped.
                InitializeParticle(p, where);
            }
        }
        /// <summary>
        /// Takes one Particle, and it initalizes.
        /// </summary>
        protected virtual void InitializeParticle(Particle p, Vector2 where)
        {
            // These run for every particle and overwrite the ranges from InitializeConstants, so
            // from the first particle onward these values govern speed, lifetime, scale and puff
            // size.
            minInitialSpeed = 5;
            maxInitialSpeed = 30;

            minAcceleration = 0.0f;
            maxAcceleration = 0.0f;

            minLifetime = 3.0f;
            maxLifetime = 5.0f;

            minScale = 0.15f;
            maxScale = 0.35f;

            minNumParticles = 7;
            maxNumParticles = 25;

            minRotationSpeed = -MathHelper.PiOver4 / 2.0f;
            maxRotationSpeed = MathHelper.PiOver4 / 2.0f;

            // first, call PickRandomDirection to figure out which way the particle
            // will be moving. Velocity and acceleration's values will come from this.
            Vector2 direction = PickRandomDirection();

            // pick some random values for our particle
            float velocity = BailoutExtreme.RandomBetween(minInitialSpeed, maxInitialSpeed);
            // Both acceleration bounds are 0, so the drift after Initialize comes from the
            // sideways wind term added to Acceleration.X.
            float acceleration = BailoutExtreme.RandomBetween(minAcceleration, maxAcceleration);
            float lifetime = BailoutExtreme.RandomBetween(minLifetime, maxLifetime);
            float scale = BailoutExtreme.RandomBetween(minScale, maxScale);
            float rotationSpeed = BailoutExtreme.RandomBetween(minRotationSpeed, maxRotationSpeed);

            // then initialize it with those random values. initialize will save those,
            // and make sure it is marked as active.
            p.Initialize(where, velocity * direction, acceleration * direction, lifetime, scale, rotationSpeed);

            // shift the side the smoke is blown at, for the wind effect.
            p.Acceleration.X += BailoutExtreme.RandomBetween(0, 5);
        }
        /// <summary>
        /// Returns a random Vector2 pointing upward, based on a random angle
        /// between 80 and 100 degrees.
        /// </summary>
        /// <returns>A random Vector2.</returns>
        protected virtual Vector2 PickRandomDirection()
        {
            // A 20-degree cone centred on straight up.
            float angle = BailoutExtreme.RandomBetween(MathHelper.ToRadians(80), MathHelper.ToRadians(100));
            Vector2 direction = Vector2.Zero;

            direction.X = (float)Math.Cos(angle);
            // Negated because screen Y grows downward. At 90 degrees this gives (0, -1), straight
            // up; at 80 degrees about (0.17, -0.98), leaning right.
            direction.Y = -(float)Math.Sin(angle);

            return direction;
        }

        /// <summary>
        /// Update live particle instances.
        /// </summary>
        /// <param name="gameTime">Timing values from Game.</param>
        public void Update(GameTime gameTime)
        {
            // calculate dt, the change in the since the last frame.
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // go through all of the particles...
            foreach (Particle p in particles)
            {
                // Inactive particles are skipped, so each particle is queued once, on the frame
                // its update ends it.
                if (p.Active)
                {
                    // ... and if they're active, update them.
                    p.Update(dt);

                    // if that update finishes them, put them onto the free particles
                    // queue.
                    if (!p.Active)
                    {
                        freeParticles.Enqueue(p);
                    }
                }
            }
        }

        /// <summary>
        /// Draw live particle instances.
        /// </summary>
        /// <param name="gameTime">Timing values from Game.</param>
        public void Draw(GameTime gameTime, SpriteBatch spritebatch)
        {
            // Begin and End are both called here, so the caller must pass a batch that is not
            // already between Begin and End.
            spriteBatch = spritebatch;
            // tell sprite batch to begin, using the spriteBlendMode specified in
            // initializeConstants
            spriteBatch.Begin(spriteBlendMode);
            // go through all of the particles...
            foreach (Particle p in particles)
            {
                if (p.Active)
                {

                    // time current
                    float normalizedLifetime = p.TimeSinceStart / p.Lifetime;
                    // Fades in and back out over the particle's life, using the elapsed fraction
                    // t: t = 0 gives alpha 0, t = 0.25 gives 0.75, t = 0.5 gives 1, t = 1 gives 0.
                    float alpha = 4 * normalizedLifetime * (1 - normalizedLifetime);
                    Color color = new Color(new Vector4(1, 1, 1, alpha));
                    // Grows from 75% to 100% of the base scale; a base of 0.2 at half life draws
                    // at 0.175.
                    float scale = p.Scale * (.75f + .25f * normalizedLifetime);

                    spriteBatch.Draw(texture, p.Position,
                       null, color,
                       p.Rotation, origin, scale, SpriteEffects.None, 0.0f);

                }
            }

            // stop the spritebatch.
            spriteBatch.End();
        }
    }

}
