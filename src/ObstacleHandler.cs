/*
 * Pre-builds fixed-size pools of level obstacles (bullet bills, bullet platforms in normal,
 * gravity and dissolving forms, plain platforms and gun ship projectiles) and hands them out in
 * rotation. Either constructor stores the per-kind counts and then calls LoadContent, which fills
 * one list per kind. getNewInstance advances that kind's cursor, wrapping back to the first item
 * after the last, pulls the chosen object out of level.obstacles and returns it. Once a pool is
 * used up, its oldest instance is handed out again.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Utility;

namespace PriraRia
{
    class ObstacleHandler
    {

        /// <summary>
        /// Every pooled object is constructed at this position.
        /// </summary>
        Vector2 initialPosition = new Vector2(-100f, -100f);

        Level level;

        /// <summary>
        /// One list per obstacle kind. Each is filled once by LoadContent and ends up exactly as
        /// long as its matching total count.
        /// </summary>
        public List<BaseObstacle> vanillaPlats = new List<BaseObstacle>();

        public List<BaseObstacle> normalBills = new List<BaseObstacle>();
        public List<BaseObstacle> gravBills = new List<BaseObstacle>();
        public List<BaseObstacle> normalPlats = new List<BaseObstacle>();
        public List<BaseObstacle> gravPlats = new List<BaseObstacle>();
        public List<BaseObstacle> dissolvingGravPlats = new List<BaseObstacle>();

        public List<BaseObstacle> gunShipProjectiles = new List<BaseObstacle>();

        /// <summary>
        /// Pool sizes from the constructor. getNewInstance wraps its cursors at these values, so
        /// each must equal its list's length.
        /// </summary>
        int totalNormalBills;
        int totalGravBills;
        int totalNormalPlats;
        int totalVanillaPlats;
        int totalGravPlats;
        int totalDissolvingGravPlats;

        /// <summary>
        /// Stays zero with the seven-argument constructor, so that handler builds no gun ship
        /// projectiles.
        /// </summary>
        int TotalGunShipProjectiles;

        public ObstacleHandler(Level level, int normalBillCount, int gravBillCount, int normalPlatCount, int gravPlatCount, int dissolvingGravPlatCount, int vanillaPlatCount)
        {
            this.level = level;
            totalNormalBills = normalBillCount;
            totalGravBills = gravBillCount;
            totalNormalPlats = normalPlatCount;
            totalGravPlats = gravPlatCount;
            totalDissolvingGravPlats = dissolvingGravPlatCount;
            totalVanillaPlats = vanillaPlatCount;

            TotalGunShipProjectiles = 0;

            LoadContent();
        }

        /// <summary>
        /// Same as the first constructor, but also sizes the gun ship projectile pool.
        /// </summary>
        public ObstacleHandler(Level level, int normalBillCount, int gravBillCount, int normalPlatCount, int gravPlatCount, int dissolvingGravPlatCount, int vanillaPlatCount, int gunShipProjectiles)
        {
            this.level = level;
            totalNormalBills = normalBillCount;
            totalGravBills = gravBillCount;
            totalNormalPlats = normalPlatCount;
            totalGravPlats = gravPlatCount;
            totalDissolvingGravPlats = dissolvingGravPlatCount;
            totalVanillaPlats = vanillaPlatCount;

            TotalGunShipProjectiles = gunShipProjectiles;

            LoadContent();
        }

        /// <summary>
        /// Runs from the constructor body after the field initializers, so i and rotation are
        /// already zero here even though they are declared further down. Each loop compares with !=
        /// and adds one object per pass, leaving every list at exactly its requested count.
        /// </summary>
        private void LoadContent()
        {
            while (i != TotalGunShipProjectiles)
            {
                // With rotation at zero the direction is (cos 0, sin 0) = (1, 0), so every
                // projectile is built with the vector (183, 0).
                gunShipProjectiles.Add(new GunShipProjectile(level, initialPosition, false, new Vector2((float)Math.Cos(rotation), (float)Math.Sin(rotation)) * 183, true));

                i++;
            }

            // i is a field and still holds the previous loop's count, so it must go back to zero
            // before each loop.
            i = 0;

            while(i != totalNormalBills)
            {
                normalBills.Add(new BulletBill(level, initialPosition, rotation, "normal"));

                i++;
            }

            i = 0;

            while(i != totalGravBills)
            {
                gravBills.Add(new BulletBill(level, initialPosition, rotation, "gravity"));

                i++;
            }

            i = 0;

            while(i != totalNormalPlats)
            {
                normalPlats.Add(new PlatformBullet(level, initialPosition, rotation, "normal"));

                i++;
            }

            i = 0;

            while(i != totalGravPlats)
            {
                gravPlats.Add(new PlatformBullet(level, initialPosition, rotation, "gravity"));

                i++;
            }

            i = 0;

            while(i != totalDissolvingGravPlats)
            {
                dissolvingGravPlats.Add(new PlatformBullet(level, initialPosition, rotation, "gravdissolve"));

                i++;
            }

            i = 0;

            while (i != totalVanillaPlats)
            {
                vanillaPlats.Add(new Platform(level, initialPosition, "normal"));

                i++;
            }
        }

        /// <summary>
        /// Loop counter shared by all of LoadContent's loops. Because it is a field rather than a
        /// local, its value carries over from one loop to the next.
        /// </summary>
        int i = 0;

        /// <summary>
        /// Only read, never assigned in this class, so all pooled bullets are constructed with
        /// angle zero.
        /// </summary>
        float rotation = 0;

        /// <summary>
        /// Cursors for getNewInstance. Each holds the 1-based position of the item handed out last,
        /// where 0 means none yet.
        /// </summary>
        int currentVanillaPlat = 0;
        int currentGravPlat = 0;
        int currentNormalPlat = 0;
        int currentGravBill = 0;
        int currentNormalBill = 0;
        int currentDissolvingPlat = 0;
        int currentGunShipProjectile = 0;

        /// <summary>
        /// Increments the cursor, wraps it to 1 once it passes the pool size, and returns the item
        /// at cursor - 1. With three normal bills, successive calls return indices 0, 1, 2, then 0
        /// again. The matching pool must hold at least one item for indexing to succeed. A
        /// BulletType with no case returns null.
        /// </summary>
        public BaseObstacle getNewInstance(BulletType type)
        {
            switch(type)
            {
                case BulletType.normalBill:
                    currentNormalBill++;

                    if (currentNormalBill > totalNormalBills)
                        currentNormalBill = 1;

                    // Takes the reused instance out of level.obstacles before returning it. Every
                    // case repeats this step, so a recycled object does not stay listed there from
                    // its previous use.
                    level.obstacles.Remove(normalBills[currentNormalBill - 1]);
                    return normalBills[currentNormalBill - 1];

                case BulletType.gravBill:
                    currentGravBill++;

                    if (currentGravBill > totalGravBills)
                        currentGravBill = 1;

                    level.obstacles.Remove(gravBills[currentGravBill - 1]);
                    return gravBills[currentGravBill - 1];

                case BulletType.normalPlat:
                    currentNormalPlat++;

                    if (currentNormalPlat > totalNormalPlats)
                        currentNormalPlat = 1;

                    level.obstacles.Remove(normalPlats[currentNormalPlat - 1]);
                    return normalPlats[currentNormalPlat - 1];

                case BulletType.gravPlat:
                    currentGravPlat++;

                    if (currentGravPlat > totalGravPlats)
                        currentGravPlat = 1;

                    level.obstacles.Remove(gravPlats[currentGravPlat - 1]);
                    return gravPlats[currentGravPlat - 1];

                case BulletType.dissolvingGravPlat:
                    currentDissolvingPlat++;

                    if (currentDissolvingPlat > totalDissolvingGravPlats)
                        currentDissolvingPlat = 1;

                    level.obstacles.Remove(dissolvingGravPlats[currentDissolvingPlat - 1]);
                    return dissolvingGravPlats[currentDissolvingPlat - 1];

                case BulletType.vanillaPlatformHack:
                    currentVanillaPlat++;

                    if (currentVanillaPlat > totalVanillaPlats)
                        currentVanillaPlat = 1;

                    level.obstacles.Remove(vanillaPlats[currentVanillaPlat - 1]);
                    return vanillaPlats[currentVanillaPlat - 1];

                case BulletType.gunShipProjectile:
                    currentGunShipProjectile++;

                    if (currentGunShipProjectile > TotalGunShipProjectiles)
                        currentGunShipProjectile = 1;

                    level.obstacles.Remove(gunShipProjectiles[currentGunShipProjectile - 1]);
                    return gunShipProjectiles[currentGunShipProjectile - 1];
            }

            return null;
        }
    }
}
