/*
 * Models a well that pulls the player (type 1) or pushes the player away (type 2), along with the
 * particle effects that mark it. The constructor parks the well at (-1000, -1000) and builds and
 * registers that type's particle systems in a disabled state. Fire later moves the well into place
 * and switches those systems on. Each frame, Update enforces the per-list well limits and a
 * distance cutoff, while HandleCollisions changes the player's velocity, or the player's position
 * once captured. Detonate clears the capture state and lets the particle systems fade, so
 * removeThisWell marks a well that is not live.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using DPSF;

namespace PriraRia
{
    class GravWell
    {
        #region Declarations
        /// <summary>
        /// Radius of the outer circle inside which the well starts acting on the player; the 4 unit
        /// inner circle is where a gravity well captures the player.
        /// </summary>
        const float gravWellRadius = 275;
        const float gravWellInnerRadius = 4;

        /// <summary>
        /// Last force computed in HandleCollisions; it persists between calls but is always
        /// recomputed before it is used.
        /// </summary>
        private Vector2 forceOnPlayer = Vector2.Zero;

        /// <summary>
        /// Numerators of an inverse distance force: at 250 units a gravity well adds 2500 / 250 =
        /// 10 to the player's velocity toward the well. The negative anti value flips the
        /// direction, so at 100 units an anti well pushes away with magnitude 15.
        /// </summary>
        public float gravStrength = 2500;
        public float antiGravStrength = -1500;
        /// <summary>
        /// Per axis cap on the anti well push, applied to X and Y separately with the sign kept, so
        /// near the well the push stays within 17 horizontally and 24 vertically.
        /// </summary>
        public Vector2 maxAntiGravForce = new Vector2(17, 24); 

        /// <summary>
        /// Starts true so an unfired well counts as not live; Fire clears it and Detonate sets it
        /// again.
        /// </summary>
        public bool removeThisWell = true;
        private Vector2 forceFromWell = Vector2.Zero;

        SoundEffect AntiGravWellFormation;
        SoundEffect GravWellFormation;

        /// <summary>
        /// Set once a captured player has settled near the well's centre vertically; from then on
        /// the player's Y follows a sine bob instead of velocity.
        /// </summary>
        bool YGravWellLock;

        /// <summary>
        /// 1 selects the gravity effects and pull, 2 the anti effects and push; LoadContent creates
        /// only the matching set of particle fields, so the other set stays null.
        /// </summary>
        public int gravityType;
        
        bool noSound;
        bool enemyWell = false;
        /// <summary>
        /// True while a gravity well holds the player, which makes HandleCollisions run the capture
        /// branch instead of the ordinary push or pull.
        /// </summary>
        public bool wellPhysicsTakeOver;

        private Level level;
        public Level Level
        {
            get { return level; }
        }

        public Vector2 position;
        /// <summary>
        /// Player position recorded when the vertical lock engages; the bob oscillates around its
        /// Y.
        /// </summary>
        public Vector2 bouncePosition;
        public Circle BoundingCircle
        {
            get
            {
                return new Circle(position, gravWellRadius);
            }
        }
        public Circle InnerCircle
        {
            get
            {
                return new Circle(position, gravWellInnerRadius);
            }
        }
        public SpriteStarParticleSystem starParticleSystem;
        public gravWellParticles gravParticles;
        public gravWellParticles antiParticles;
        public SpriteStarParticleSystem antiStarParticleSystem;
        public Sparks trailingSparks;
        public Sparks antiTrailingSparks;
        #endregion


        /// <summary>
        /// The well is parked off screen at (-1000, -1000) until Fire gives it a position.
        /// gravityType must be assigned before LoadContent, since LoadContent picks the particle
        /// set by type.
        /// </summary>
        public GravWell(Level level, Vector2 Position, int GravityType)
        {
            this.level = level;

            position = new Vector2(-1000, -1000);

            gravityType = GravityType;

            LoadContent();
            Initialize();
        }
        
        /// <summary>
        /// Enemy variant: the enemy flag stops Update from detonating the well for being far from
        /// the player, and noSound silences the formation sound in Fire.
        /// </summary>
        public GravWell(Level level, Vector2 Position, int GravityType, bool noSound)
        {
            this.enemyWell = true;
            this.noSound = noSound;
            this.level = level;
            position = new Vector2(-1000, -1000);

            gravityType = GravityType;

            LoadContent();
            Initialize();
        }

        /// <summary>
        /// Plays the shared formation sound at volume 0.3 for either well type.
        /// </summary>
        private void playSound(GravWellType type)
        {
            level.game.formWell.Play(.3f, 0f, 0f);
        }

        /// <summary>
        /// Activates a parked well at the given point: resets the capture state, clears
        /// removeThisWell, and enables, starts and positions the three particle systems of the
        /// well's type. It returns the same instance, so a caller can fire and store the well in
        /// one expression.
        /// </summary>
        public GravWell Fire(Vector2 position)
        {
            wellPhysicsTakeOver = false;
            YGravWellLock = false;
            removeThisWell = false;
            this.position = position;

            if (gravityType == 1)
            {
                if (!noSound)
                {
                    playSound(GravWellType.gravity);
                }
                
                starParticleSystem.Emitter.Enabled = true;
                starParticleSystem.Enabled = true;
                starParticleSystem.StartUp();
                // The star layer sits at Z -1 and the other systems at Z 0.
                starParticleSystem.Emitter.PositionData.Position = new Vector3(position.X, position.Y, -1);

                gravParticles.Emitter.Enabled = true;
                gravParticles.Enabled = true;
                gravParticles.Emitter.PositionData.Position = new Vector3(position.X, position.Y, 0);
                gravParticles.startUp();

                trailingSparks.Enabled = true;
                trailingSparks.Emitter.Enabled = true;
                trailingSparks.Emitter.PositionData.Position = new Vector3(position.X, position.Y, 0);
                trailingSparks.wellStartUp();
            }

            else if (gravityType == 2)
            {
                if (!noSound)
                {
                    playSound(GravWellType.antigravity);
                }
                
                antiStarParticleSystem.Emitter.Enabled = true;
                antiStarParticleSystem.Enabled = true;
                antiStarParticleSystem.StartUp();
                antiStarParticleSystem.Emitter.PositionData.Position = new Vector3(position.X, position.Y, -1);

                antiParticles.Emitter.Enabled = true;
                antiParticles.Enabled = true;
                antiParticles.Emitter.PositionData.Position = new Vector3(position.X, position.Y, 0);
                antiParticles.startUp();

                antiTrailingSparks.Emitter.PositionData.Position = new Vector3(position.X, position.Y, 0);
                antiTrailingSparks.Enabled = true;
                antiTrailingSparks.Emitter.Enabled = true;
                antiTrailingSparks.wellStartUp();
            }
            return this;
        }

        /// <summary>
        /// Creates the three particle systems for gravityType and registers them with the game's
        /// particle manager, with the systems and their emitters disabled, so Fire only has to
        /// switch them on. Gravity uses blue and aqua, anti uses yellow and crimson.
        /// </summary>
        public void LoadContent()
        {
            if (gravityType == 1) //gravity, we add:
            {
                starParticleSystem = new SpriteStarParticleSystem(level.game);
                starParticleSystem.AutoInitialize(level.game.GraphicsDevice, level.Content, level, Color.Blue, Color.Aqua);
                starParticleSystem.Emitter.Enabled = false;
                starParticleSystem.Enabled = false;
                level.game.particleSystemManager.AddParticleSystem(starParticleSystem);

                gravParticles = new gravWellParticles(level.game);
                gravParticles.AutoInitialize(level.game.GraphicsDevice, level.Content, level, Color.Blue, Color.Aqua);
                gravParticles.InitializeGravWell();
                gravParticles.Emitter.Enabled = false;
                gravParticles.Enabled = false;
                level.game.particleSystemManager.AddParticleSystem(gravParticles);

                trailingSparks = new Sparks(level.game);
                trailingSparks.AutoInitialize(level.game.GraphicsDevice, level.Content, level, Color.Blue, Color.Aqua);
                // position is still the off screen park point here; Fire moves the emitter later.
                trailingSparks.Emitter.PositionData.Position = new Vector3(position.X, position.Y, 0);
                trailingSparks.changeLifeTime();
                trailingSparks.Enabled = false;
                level.game.particleSystemManager.AddParticleSystem(trailingSparks);
            }

            else if (gravityType == 2) //antigravity
            {
                antiStarParticleSystem = new SpriteStarParticleSystem(level.game);
                antiStarParticleSystem.AutoInitialize(level.game.GraphicsDevice, level.Content, level, Color.Yellow, Color.Crimson);
                antiStarParticleSystem.Emitter.Enabled = false;
                antiStarParticleSystem.Enabled = false;
                level.game.particleSystemManager.AddParticleSystem(antiStarParticleSystem);

                antiParticles = new gravWellParticles(level.game);
                antiParticles.AutoInitialize(level.game.GraphicsDevice, level.Content, level, Color.Yellow, Color.Crimson);
                antiParticles.InitializeAntiWell();
                antiParticles.Emitter.Enabled = false;
                antiParticles.Enabled = false;
                level.game.particleSystemManager.AddParticleSystem(antiParticles);

                antiTrailingSparks = new Sparks(level.game);
                antiTrailingSparks.AutoInitialize(level.game.GraphicsDevice, level.Content, level, Color.Yellow, Color.Crimson);
                antiTrailingSparks.Emitter.PositionData.Position = new Vector3(position.X, position.Y, 0);
                antiTrailingSparks.changeLifeTime();
                antiTrailingSparks.Enabled = false;
                level.game.particleSystemManager.AddParticleSystem(antiTrailingSparks);
            }
        }

        public void Initialize()
        {
            
        }

        /// <summary>
        /// For each well list that holds more wells than its limit, detonates the first well in
        /// that list, so one call handles at most one excess well per list. A non enemy well more
        /// than 1600 units from the player's offset position also detonates itself.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (level.antiWells.Count > level.Player.antiWellLimit)
            {
                level.antiWells[0].Detonate();
            }

            if (level.gravWells.Count > level.Player.gravWellLimit)
            {
                level.gravWells[0].Detonate();
            }

            if (level.enemyGravWells.Count > level.enemySettings.enemyWellLimit)
            {
                level.enemyGravWells[0].Detonate();
            }

            float distance = Vector2.Distance(position, level.Player.Position - level.Player.playerCenter);
            if (distance> 1600 && !enemyWell)
            {
                Detonate();
            }
        }

        /// <summary>
        /// Ends the well: releases any capture and flags it for removal, then makes the sparks die
        /// slowly and the swirl particles die. Type 1 stops the gravity systems, and any other type
        /// stops the anti systems.
        /// </summary>
        public void Detonate()
        {
            wellPhysicsTakeOver = false;
            removeThisWell = true;

            if (gravityType == 1)
            {
                trailingSparks.slowDeath();
                gravParticles.Die();
            }

            else
            {
                antiTrailingSparks.slowDeath();
                antiParticles.Die();
                
            }
        }

        /// <summary>
        /// Applies the well to the player on each call. With well immunity, the capture is released
        /// and nothing else happens. A captured player is pulled to the centre and then bobbed.
        /// Otherwise, a player touching the outer or inner circle gets one pull or push added to
        /// velocity.
        /// </summary>
        public void HandleCollisions(GameTime gameTime)
        {
            if (level.Player.wellImmunityEngaged)
            {
                wellPhysicsTakeOver = false;
                YGravWellLock = false;
                return;
            }

            if (wellPhysicsTakeOver)
            {
                float distance = Vector2.Distance(position, level.Player.Position - level.Player.playerCenter);

                Vector2 towardsWell = position - level.Player.Position - level.Player.playerCenter;
                // The force is strength divided by distance, along the unit vector toward the
                // well; Math.Pow with exponent 1 leaves distance unchanged. With distance 100 and
                // gravStrength 2500 the magnitude is 25.
                forceOnPlayer = 1 / (float)Math.Pow(distance, 1f) * gravStrength * new Vector2(towardsWell.X / towardsWell.Length(), towardsWell.Y / towardsWell.Length());
                
                // While the player is captured, horizontal pull is applied at half strength.
                level.Player.Velocity = new Vector2(level.Player.Velocity.X + forceOnPlayer.X * 0.5f, level.Player.Velocity.Y);

                // Within 5 units of the well's X and below a speed of 30, X velocity is zeroed so
                // the player stops instead of sliding back and forth across the centre.
                if (Math.Abs(level.Player.Velocity.X) < 30 && Math.Abs(level.Player.Position.X - position.X) < 5)
                {
                    level.Player.Velocity = new Vector2(0, level.Player.Velocity.Y);
                }
                    

                if (!YGravWellLock)
                {
                    // Vertical pull is doubled, then velocity is scaled by 0.9 on each call so the
                    // player settles rather than overshooting indefinitely.
                    level.Player.Velocity = new Vector2(level.Player.Velocity.X, level.Player.Velocity.Y + forceOnPlayer.Y * 2f);
                    level.Player.Velocity = new Vector2(level.Player.Velocity.X, level.Player.Velocity.Y * 0.9f);
                    
                    // The lock engages once vertical speed is under 46 and the player's centre is
                    // within 12 units of the well's Y.
                    if (Math.Abs(level.Player.Velocity.Y) < 46 && Math.Abs(level.Player.Position.Y + level.Player.playerCenter.Y - position.Y) < 12)
                    {
                        
                        bouncePosition = level.Player.Position;
                        YGravWellLock = true;
                    }
            
                }
        
                else
                {
                    // The phase advances at 3 radians per second, a period of about 2.1 seconds,
                    // and is offset by the well's X, so wells at different X bob out of step.
                    double beta = gameTime.TotalGameTime.TotalSeconds * 3 + position.X * -0.75f;
                    // The amplitude is 0.58 * 25 = 14.5 units above and below bouncePosition.Y.
                    float forceOffset = (float)Math.Sin(beta) * 0.58f * 25f;
                    // Y is set directly, so vertical velocity has no effect while locked; the
                    // frame's elapsed seconds add only a tiny offset.
                    level.Player.Position = new Vector2(level.Player.Position.X, bouncePosition.Y + forceOffset + (float)gameTime.ElapsedGameTime.TotalSeconds);
                }
    
                
            }

            else if (BoundingCircle.Intersects(level.Player.BoundingRectangle) || InnerCircle.Contains(level.Player.BoundingRectangle))
            {
                if (!wellPhysicsTakeOver)
                {
                    float distance = Vector2.Distance(position, level.Player.Position - level.Player.playerCenter);

                    Vector2 towardsWell = position - level.Player.Position - level.Player.playerCenter;
                    if (gravityType == 1)
                    {
                        forceOnPlayer = 1 / (float)Math.Pow(distance, 1f) * gravStrength * new Vector2(towardsWell.X / towardsWell.Length(), towardsWell.Y / towardsWell.Length());
                        forceFromWell = forceOnPlayer;
                    }

                    else if (gravityType == 2)
                    {
                        // The anti push uses the same inverse distance law with a negative
                        // strength, so it points away from the well, and then each axis is
                        // clamped. At distance 50 the magnitude is 30, and a component of that
                        // size would be cut to 17 on X or 24 on Y.
                        forceOnPlayer = 1 / (float)Math.Pow(distance, 1f) * antiGravStrength * new Vector2(towardsWell.X / towardsWell.Length(), towardsWell.Y / towardsWell.Length());
                        if (Math.Abs(forceOnPlayer.X)  > maxAntiGravForce.X)
                        {
                            if (forceOnPlayer.X > 0)
                            {
                                forceOnPlayer.X = maxAntiGravForce.X;
                            }

                            else
                            {
                                forceOnPlayer.X = -maxAntiGravForce.X;
                            }
                        }

                        if (Math.Abs(forceOnPlayer.Y) > maxAntiGravForce.Y)
                        {
                            if (forceOnPlayer.Y > 0)
                            {
                                forceOnPlayer.Y = maxAntiGravForce.Y;
                            }

                            else
                            {
                                forceOnPlayer.Y = -maxAntiGravForce.Y;
                            }
                        }
                    }

                    // The force is added once per call, so the push or pull accumulates across
                    // frames while the player overlaps the outer circle.
                    level.Player.Velocity += forceOnPlayer;

                    // Only gravity wells capture: touching the 4 unit inner circle hands the
                    // player to the capture branch on the next call.
                    if (InnerCircle.Intersects(level.Player.BoundingRectangle) && gravityType == 1 && !wellPhysicsTakeOver)
                    {
                        level.Player.stuckInWell = true;
                        wellPhysicsTakeOver = true;
                    }
                }
            }
        }

        /// <summary>
        /// On each interpolator step over half a second, adds towardsWell scaled by the step's
        /// value to the player's position; the end callback does nothing.
        /// </summary>
        private void movePlayerToCenter(Vector2 towardsWell)
        {
            level.game.interpolators.Create(0, 1, .5f, step =>
                {
                    level.Player.Position += towardsWell * step.Value;
                },
                end =>
                {
                });
        }

    }
}
