/*
 * Prepares per-level resources and serves as the base for level-specific scripting. The
 * constructor scans the level's gun enemies and, for each stationary gravity gun, adds ready-made
 * rockets and gravity wells to the level's pools, then applies hard-mode player abilities; Update
 * and LoadLevel are empty hooks for subclasses.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
namespace PriraRia
{
    class LevelEvents
    {
        protected SFXManager voices = new SFXManager();
        protected const float voiceVolume = 0.5f;  // how loud are the voices
        protected Level level;

        public LevelEvents(Level level)
        {
            this.level = level;
            // Pools grow per gun, not per level: two StationaryGravGun enemies give 6 gravity and
            // 6 anti rockets plus 12 gravity and 12 anti wells. The exact type comparison means
            // subclasses of StationaryGravGun are not counted.
            foreach (GunEnemy enemy in level.enemyGuns)
            {
                if (enemy.GetType() == typeof(StationaryGravGun))
                {
                    level.levelGravRockets.Add(new Rocket(level, 1));
                    level.levelGravRockets.Add(new Rocket(level, 1));
                    level.levelGravRockets.Add(new Rocket(level, 1));

                    level.levelAntiRockets.Add(new Rocket(level, 2));
                    level.levelAntiRockets.Add(new Rocket(level, 2));
                    level.levelAntiRockets.Add(new Rocket(level, 2));

                    level.levelGravWells.Add(new GravWell(level, Vector2.Zero, 1));
                    level.levelGravWells.Add(new GravWell(level, Vector2.Zero, 1));
                    level.levelGravWells.Add(new GravWell(level, Vector2.Zero, 1));
                    level.levelGravWells.Add(new GravWell(level, Vector2.Zero, 1));
                    level.levelGravWells.Add(new GravWell(level, Vector2.Zero, 1));
                    level.levelGravWells.Add(new GravWell(level, Vector2.Zero, 1));
                    level.levelAntiWells.Add(new GravWell(level, Vector2.Zero, 2));
                    level.levelAntiWells.Add(new GravWell(level, Vector2.Zero, 2));
                    level.levelAntiWells.Add(new GravWell(level, Vector2.Zero, 2));
                    level.levelAntiWells.Add(new GravWell(level, Vector2.Zero, 2));
                    level.levelAntiWells.Add(new GravWell(level, Vector2.Zero, 2));
                    level.levelAntiWells.Add(new GravWell(level, Vector2.Zero, 2));

                }
            }
            // In hard mode the player always loses anti rockets and gains gravity rockets; well
            // immunity is granted only when levelIndex is 1.
            if (level.game.hardMode)
            {
                if (level.game.levelIndex == 1)
                {
                    level.Player.hasWellImmunity = true;
                }
                level.Player.hasAntiRockets = false;
                level.Player.hasGravRockets = true;
            }
        }


        public virtual void Update(GameTime gameTime)
        {

        }

        public virtual void LoadLevel()
        {

        }

    }
}
