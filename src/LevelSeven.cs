using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
namespace PriraRia
{
    class LevelSeven : LevelEvents
    {
        public List<BaseObstacle> platforms = new List<BaseObstacle>();
        List<GunEnemy> realGuns = new List<GunEnemy>();
        bool distanceTrigger1 = false;
        bool distanceTrigger2 = false;
        bool distanceTrigger3 = false;
        bool distanceTrigger4 = false;
        bool distanceTrigger5 = false;
        bool first = true;

        bool stopFiring = false;
        public List<BaseObstacle> lasers = new List<BaseObstacle>();
        public LevelSeven(Level level) : base(level)
        {
        }
        Utility.Timer firstBarrage;
        Utility.Timer secondBarrage;

        public override void Update(GameTime gameTime)
        {
            float laserSpeed = 103f;
            //If you are on Hard Mode, the laser moves faster
            if (level.game.hardMode) {
                laserSpeed = 140f;
            }
            //Check all the Lasers and move them right based on a speed variable
            foreach (BaseObstacle obstacle in lasers) {
                if (obstacle.against == "left") {
                    obstacle.basePosition.X += laserSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds;
                }
            }
            if (first) {
                first = false;
                //Make the platformers
                makePlatforms(gameTime);
                //Set all the platformers on the level to their proper location on start
                foreach (BaseObstacle obstacle in level.obstacles) {
                    int i = 0;
                    if (obstacle.type == "normalplatform") {
                        platforms.Add(obstacle);
                        i++;
                    }
                }
                platforms[0].Move(new Vector2(-2, 0), 2, gameTime, end2 => { //Fade out When it gets to the end location
                    platforms[0].FadeOut(1f, null);
                });

                platforms[1].Move(new Vector2(-13, 0), 7, gameTime, end2 => { //Fade out When it gets to the end location
                    platforms[1].FadeOut(1f, null);
                });

                platforms[2].Move(new Vector2(-24, 0), 14, gameTime, end2 => { //Fade out When it gets to the end location
                    platforms[2].FadeOut(1f, null);
                });

                platforms[3].Move(new Vector2(-35, 0), 20, gameTime, end2 => { //Fade out When it gets to the end location
                    platforms[3].FadeOut(1f, null);
                });

                platforms[4].Move(new Vector2(-45, 0), 25, gameTime, end2 => { //Fade out When it gets to the end location
                    platforms[4].FadeOut(1f, null);
                });

                platforms[5].Move(new Vector2(-55, 0), 30, gameTime, end2 => { //Fade out When it gets to the end location
                    platforms[5].FadeOut(1f, null);
                });
            }
            //Once the player reaches an X of 1728 (27 maps) set the first savepoint
            //Also some resetting of obstacle locations for when the player respawns
            if (level.Player.Position.X > 1728 && !distanceTrigger1) {
                distanceTrigger1 = true;
                if (level.game.savePoint < 1) {
                    level.game.savePoint = 1;
                }
                //Reset obstacle locations on respawn
                if (level.justSpawned) {
                    foreach (BaseObstacle obstacle in lasers) {
                        if (obstacle.against == "left") {
                            obstacle.basePosition.X = 1536;
                        }
                    }
                }
            }
            //Once the player reaches an X of 2560 (40 maps) set savepoint to level 2
            //Also some resetting of obstacle locations for when the player respawns
            if (level.Player.Position.X > 2560 && !distanceTrigger2) {
                distanceTrigger2 = true;
                if (level.game.savePoint < 2) {
                    level.game.savePoint = 2;
                }
                //Reset obstacle locations on respawn
                if (level.justSpawned) {
                    foreach (BaseObstacle obstacle in lasers) {
                        if (obstacle.against == "left") {
                            obstacle.basePosition.X = 2240;
                        }
                    }
                }
            }
            //Once the player reaches an X of 4160 (65 maps) start an alternating barrage pattern
            //ALSO sets savepoint to level 3
            //Also some resetting of obstacle locations for when the player respawns
            if (level.Player.Position.X > 4160 && !distanceTrigger3) {
                distanceTrigger3 = true;
                if (level.game.savePoint < 3) {
                    level.game.savePoint = 3;
                }
                //Reset obstacle locations on respawn
                if (level.justSpawned) {
                    foreach (BaseObstacle obstacle in lasers) {
                        if (obstacle.against == "left") {
                            obstacle.basePosition.X = 3840;
                        }
                    }
                }
                //Gun setup, the first two guns fire in turn
                realGuns[1].Fire(1);
                firstBarrage = level.game.timers.Create(3f, true, a => {
                    realGuns[0].Fire(1);
                    a.Pause();
                    level.game.timers.Create(3f, false, b => {
                        realGuns[1].Fire(1);
                        a.Resume();
                    });
                });
            }
            //Once the Player reaches an X distance of 5184, start a different barrage pattern
            if (level.Player.Position.X > 5184 && !distanceTrigger4) {
                firstBarrage.Stop();
                realGuns[4].Fire(2);
                realGuns[6].Fire(2);
                secondBarrage = level.game.timers.Create(2f, true, a => {
                    realGuns[5].Fire(2);
                    a.Pause();
                    level.game.timers.Create(2f, false, b => {
                        realGuns[4].Fire(2);
                        realGuns[6].Fire(2);
                        a.Resume();
                    });
                });
                //Reset obstacle locations on respawn
                if (level.justSpawned) {
                    foreach (BaseObstacle obstacle in lasers) {
                        if (obstacle.against == "left") {
                            obstacle.basePosition.X = 4864;
                        }
                    }
                }
                //Set the Savepoint
                if (level.game.savePoint < 4) {
                    level.game.savePoint = 4;
                }
                distanceTrigger4 = true;
            }

            //Once the player reaches an X of 6016, start another pattern and continue to the very end
            if (level.Player.Position.X > 6016 && !distanceTrigger5) {
                secondBarrage.Stop();
                distanceTrigger5 = true;
                //Set the Savepoint
                if (level.game.savePoint < 5) {
                    level.game.savePoint = 5;
                }
                //Reset obstacle locations on respawn
                if (level.justSpawned) {
                    foreach (BaseObstacle obstacle in lasers) {
                        if (obstacle.against == "left") {
                            obstacle.basePosition.X = 5696;
                        }
                    }
                }
                realGuns[7].Fire(2);
                realGuns[9].Fire(2);
                realGuns[11].Fire(2);
                realGuns[13].Fire(2);
                realGuns[2].Fire(2);
                level.game.timers.Create(4f, true, a => {
                    realGuns[3].Fire(2);
                    a.Pause();
                    level.game.timers.Create(4f, false, b => {
                        realGuns[2].Fire(2);
                        a.Resume();
                    });
                });
                level.game.timers.Create(2f, true, a => {
                    realGuns[8].Fire(2);
                    realGuns[10].Fire(2);
                    realGuns[12].Fire(2);
                    a.Pause();
                    level.game.timers.Create(2f, false, b => {
                        realGuns[7].Fire(2);
                        realGuns[9].Fire(2);
                        realGuns[11].Fire(2);
                        realGuns[13].Fire(2);
                        a.Resume();
                    });
                });
            }
        }
        public override void LoadLevel()
        {
            //Set up the Lasers into the Lasers List
            foreach (BaseObstacle obstacle in level.obstacles) {
                if (obstacle.type == "laser") {
                    lasers.Add(obstacle);
                }
            }
            int savePoint = level.game.savePoint;
            //Set up the Real Guns into and manually give them correct rotations
            foreach (GunEnemy gun in level.enemyGuns) {
                realGuns.Add(gun);
            }
            realGuns[0].rotation = MathHelper.ToRadians(180);
            realGuns[1].rotation = MathHelper.ToRadians(180);
            realGuns[2].rotation = MathHelper.ToRadians(180);
            realGuns[3].rotation = MathHelper.ToRadians(205);
            realGuns[4].rotation = MathHelper.ToRadians(-90);
            realGuns[5].rotation = MathHelper.ToRadians(-90);
            realGuns[6].rotation = MathHelper.ToRadians(-90);
            realGuns[7].rotation = MathHelper.ToRadians(-90);
            realGuns[8].rotation = MathHelper.ToRadians(-90);
            realGuns[9].rotation = MathHelper.ToRadians(-90);
            realGuns[10].rotation = MathHelper.ToRadians(-90);
            realGuns[11].rotation = MathHelper.ToRadians(-90);
            realGuns[12].rotation = MathHelper.ToRadians(-90);
            realGuns[13].rotation = MathHelper.ToRadians(-90);

            //If its the first time starting the level, clear the flag
            if (level.game.firstTimePlayingLevel) {
                level.game.firstTimePlayingLevel = false;
                level.game.timers.Create(.8f, false, a => {
                });
            }
        }
        //Makes platforms that continuously move from right to left throughout the level
        void makePlatforms(GameTime gameTime)
        {
            Vector2 PlatformLocation;
            Vector2 MoveLocation;
            PlatformLocation = new Vector2(3968, 3 * 176);
            MoveLocation = new Vector2(-7 * 8, 0);
            level.game.timers.Create(5, true, a => {
                //Make the platform
                BaseObstacle platform = level.obstacleHandler.getNewInstance(BulletType.vanillaPlatformHack).Create(PlatformLocation, 0);
                //Make the platform appear in
                platform.FadeIn(1f, end => {
                    //After the fade in, move the platform along a path and at the end fade out the platform
                    platform.Move(MoveLocation, 30, gameTime, end2 => { //Fade out When it gets to the end location
                        platform.FadeOut(1f, null);
                    });
                });
                //Add it to the Obstacle list
                level.obstacles.Add(platform);
                
            });
        }
        void fadeOutPlatform0(BaseObstacle end2)
        {
            platforms[0].FadeOut(1f, null);
        }
        void fadeOutPlatform1(BaseObstacle end2)
        {
            platforms[1].FadeOut(1f, null);
        }
        void fadeOutPlatform2(BaseObstacle end2)
        {
            platforms[2].FadeOut(1f, null);
        }
        void fadeOutPlatform3(BaseObstacle end2)
        {
            platforms[3].FadeOut(1f, null);
        }
        void fadeOutPlatform4(BaseObstacle end2)
        {
            platforms[4].FadeOut(1f, null);
        }
        void fadeOutPlatform5(BaseObstacle end2)
        {
            platforms[5].FadeOut(1f, null);
        }
        void fireFirstBarrage(Utility.Timer a)
        {
            realGuns[0].Fire(1);
            a.Pause();
            level.game.timers.Create(3f, false, new Action<Utility.Timer>((Utility.Timer b) => {
                realGuns[1].Fire(1);
                a.Resume();
            }));
        }
        void fireSecondBarrage(Utility.Timer a)
        {
            realGuns[5].Fire(2);
            a.Pause();
            level.game.timers.Create(2f, false, new Action<Utility.Timer>((Utility.Timer b) => {
                realGuns[4].Fire(2);
                realGuns[6].Fire(2);
                a.Resume();
            }));
        }
        void fireFinalSlowBarrage(Utility.Timer a)
        {
            realGuns[3].Fire(2);
            a.Pause();
            level.game.timers.Create(4f, false, new Action<Utility.Timer>((Utility.Timer b) => {
                realGuns[2].Fire(2);
                a.Resume();
            }));
        }
        void fireFinalFastBarrage(Utility.Timer a)
        {
            realGuns[8].Fire(2);
            realGuns[10].Fire(2);
            realGuns[12].Fire(2);
            a.Pause();
            level.game.timers.Create(2f, false, new Action<Utility.Timer>((Utility.Timer b) => {
                realGuns[7].Fire(2);
                realGuns[9].Fire(2);
                realGuns[11].Fire(2);
                realGuns[13].Fire(2);
                a.Resume();
            }));
        }
    }
}
