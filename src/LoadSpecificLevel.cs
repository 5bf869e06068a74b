/*
 * Applies per-level settings to a Level before play through a switch on the level index. Each case
 * sets the player's well limits and ability flags, the enemy well limit, HUD and control
 * visibility, and the background index. Some cases also create a new ObstacleHandler or add sound
 * paths. Every case assigns both player well limits, showHud, enemyWellLimit and currentBG. Fields
 * a case does not assign keep whatever value the Level and its game object already hold. Indices
 * without a case, including negative ones, get the default settings.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace PriraRia
{
    /// <summary>
    /// Holds no state; its one static method works only through the Level it is given.
    /// </summary>
    class LoadSpecificLevel
    {
        /// <summary>
        /// The Level passed in needs its Player, enemySettings and game already set, since every
        /// case writes through all three.
        /// </summary>
        public static void LoadLevel(int levelIndex, Level level)
        {
            // Case labels are not in numeric order (8 sits between 4 and 5). This has no effect,
            // because C# matches by label, not by position.
            switch(levelIndex)
            {
                // Index 0 is the only case that gives anti rockets without grav rockets.
                case 0: 
                    // gravWellLimit and antiWellLimit are 1 in every case, the default included.
                    level.Player.gravWellLimit = 1;
                    level.Player.antiWellLimit = 1;
                    level.Player.hasGravRockets = false;
                    level.Player.hasAntiRockets = true;
                    level.Player.hasDoubleJump = true;
                    level.Player.hasWellImmunity = true;
                    level.Player.hasRechargeJump = true;
                    level.Player.hasPermanentWellImmunity = false;
                    level.enemySettings.enemyWellLimit = 2;

                    level.game.showHud = false;
                    // Background values used here range from 1 to 5, plus 11, which only this case
                    // selects.
                    level.game.currentBG = 11;
                    // Add appends to SFXStrings rather than replacing it, so this path goes after
                    // any entries the list already holds.
                    level.SFXStrings.Add("Sounds/Voices/Level0/PlayAGame");
                break;
            
                // Index 1 disables both rocket types and well immunity. It does not assign
                // hasPermanentWellImmunity, so that flag keeps its earlier value.
                case 1: 
                    level.Player.gravWellLimit = 1;
                    level.Player.antiWellLimit = 1;
                    level.Player.hasGravRockets = false;
                    level.Player.hasAntiRockets = false;
                    level.Player.hasDoubleJump = true;
                    level.Player.hasWellImmunity = false;
                    level.Player.hasRechargeJump = true;

                    // Indices 1 and 2 are the only ones that show the HUD. This case also turns on
                    // showMessage and hides all three control groups.
                    level.game.showHud = true;
                    level.showMessage = true;
                    // enemyWellLimit takes one of three values across the cases: 2, 9 or 12.
                    level.enemySettings.enemyWellLimit = 9;
                    level.game.hideSuitCtrls = true;
                    level.game.hideGravCtrls = true;
                    level.game.hideAntiCtrls = true;
                    level.game.currentBG = 2;
                break;
                
                // Index 2 clears the three hide flags that index 1 sets on level.game and sets the
                // matching fade values to 1f. No other case assigns these fields.
                case 2: 
                    level.Player.gravWellLimit = 1;
                    level.Player.antiWellLimit = 1;
                    level.Player.hasGravRockets = true;
                    level.Player.hasAntiRockets = true;
                    level.Player.hasDoubleJump = true;
                    level.Player.hasWellImmunity = true;
                    level.Player.hasRechargeJump = true;
                    level.game.showHud = true;
                    level.showMessage = true;
                    level.enemySettings.enemyWellLimit = 9;
                    // A fresh ObstacleHandler is built with six integer arguments. Cases without
                    // such a line leave level.obstacleHandler as it was.
                    level.obstacleHandler = new ObstacleHandler(level, 10, 55, 0, 0, 0, 0);
                    level.game.hideSuitCtrls = false;
                    level.game.hideGravCtrls = false;
                    level.game.hideAntiCtrls = false;

                    level.gravFade = 1f;
                    level.antiFade = 1f;
                    level.suitFade = 1f;
                    level.game.currentBG = 1;
                break;
                
                // Index 3 enables every ability and passes a nonzero third ObstacleHandler
                // argument, as indices 13 and 15 also do.
                case 3: 
                    level.Player.gravWellLimit = 1;
                    level.Player.antiWellLimit = 1;
                    level.Player.hasGravRockets = true;
                    level.Player.hasAntiRockets = true;
                    level.Player.hasDoubleJump = true;
                    level.Player.hasWellImmunity = true;
                    level.Player.hasRechargeJump = true;
                    level.game.showHud = false;
                    level.enemySettings.enemyWellLimit = 9;

                    level.obstacleHandler = new ObstacleHandler(level, 40, 40, 40, 0, 0, 0);
                    level.game.currentBG = 4;
                break;
                
                case 4: 
                    level.Player.gravWellLimit = 1;
                    level.Player.antiWellLimit = 1;
                    level.Player.hasGravRockets = true;
                    level.Player.hasAntiRockets = true;
                    level.Player.hasDoubleJump = true;
                    level.Player.hasWellImmunity = true;
                    level.Player.hasRechargeJump = true;
                    // Index 4 is the first case to set hasPermanentWellImmunity to true. Indices
                    // 10, 14, 16, 19 and 21 do the same.
                    level.Player.hasPermanentWellImmunity = true;
                    level.game.showHud = false;
                    level.showMessage = true;
                    level.enemySettings.enemyWellLimit = 9;

                    level.obstacleHandler = new ObstacleHandler(level, 40, 40, 0, 0, 0, 0);
                    level.game.currentBG = 3;
                break;
                
                // Indices 8 and 5 share every setting except the first two ObstacleHandler
                // arguments (20, 30 versus 15, 20) and the background (1 versus 2).
                case 8: 
                    level.Player.gravWellLimit = 1;
                    level.Player.antiWellLimit = 1;
                    level.Player.hasGravRockets = true;
                    level.Player.hasAntiRockets = true;
                    level.Player.hasDoubleJump = true;
                    level.Player.hasWellImmunity = true;
                    level.Player.hasRechargeJump = true;

                    level.game.showHud = false;
                    level.enemySettings.enemyWellLimit = 2;
                    level.obstacleHandler = new ObstacleHandler(level, 20, 30, 0, 0, 0, 0);
                    level.game.currentBG = 1;
                break;
                
                case 5: 
                    level.Player.gravWellLimit = 1;
                    level.Player.antiWellLimit = 1;
                    level.Player.hasGravRockets = true;
                    level.Player.hasAntiRockets = true;
                    level.Player.hasDoubleJump = true;
                    level.Player.hasWellImmunity = true;
                    level.Player.hasRechargeJump = true;

                    level.game.showHud = false;
                    level.enemySettings.enemyWellLimit = 2;
                    level.obstacleHandler = new ObstacleHandler(level, 15, 20, 0, 0, 0, 0);
                    level.game.currentBG = 2;
                break;
                
                // Index 9 creates no ObstacleHandler, like indices 0, 1, 6 and 11 and the default.
                case 9: 
                    level.Player.gravWellLimit = 1;
                    level.Player.antiWellLimit = 1;
                    level.Player.hasGravRockets = true;
                    level.Player.hasAntiRockets = true;
                    level.Player.hasDoubleJump = true;
                    level.Player.hasWellImmunity = true;
                    level.Player.hasPermanentWellImmunity = false;
                    level.Player.hasRechargeJump = true;
                    level.game.showHud = false;
                    level.enemySettings.enemyWellLimit = 12;

                    level.game.currentBG = 4;

                break;
                
                // Index 6 uses background 5, as does index 15.
                case 6: 
                    level.Player.gravWellLimit = 1;
                    level.Player.antiWellLimit = 1;
                    level.Player.hasGravRockets = true;
                    level.Player.hasAntiRockets = true;
                    level.Player.hasDoubleJump = true;
                    level.Player.hasWellImmunity = true;
                    level.Player.hasRechargeJump = true;

                    level.game.showHud = false;
                    level.enemySettings.enemyWellLimit = 2;
                    level.game.currentBG = 5;
                break;
                
                case 7: 
                    level.Player.gravWellLimit = 1;
                    level.Player.antiWellLimit = 1;
                    level.Player.hasGravRockets = true;
                    level.Player.hasAntiRockets = true;
                    level.Player.hasDoubleJump = true;
                    level.Player.hasWellImmunity = true;
                    level.Player.hasPermanentWellImmunity = false;
                    level.Player.hasRechargeJump = true;
                    level.game.showHud = false;
                    level.enemySettings.enemyWellLimit = 12;
                    // Index 7 is the only case with a nonzero sixth ObstacleHandler argument (8).
                    level.obstacleHandler = new ObstacleHandler(level, 15, 45, 0, 0, 0, 8);

                    level.game.currentBG = 2;
                break;
                
                case 10: 
                    level.Player.gravWellLimit = 1;
                    level.Player.antiWellLimit = 1;
                    level.Player.hasGravRockets = true;
                    level.Player.hasAntiRockets = true;
                    level.Player.hasDoubleJump = true;
                    level.Player.hasWellImmunity = true;
                    level.Player.hasPermanentWellImmunity = true;
                    level.Player.hasRechargeJump = true;
                    level.game.showHud = false;
                    level.enemySettings.enemyWellLimit = 12;

                    // Index 10 passes 0 as the first ObstacleHandler argument, as do indices 12,
                    // 13 and 14.
                    level.obstacleHandler = new ObstacleHandler(level, 0, 23, 0, 0, 0, 0);
                    level.game.currentBG = 2;
                break;
                
                case 11: 
                    level.Player.gravWellLimit = 1;
                    level.Player.antiWellLimit = 1;
                    level.Player.hasGravRockets = true;
                    level.Player.hasAntiRockets = true;
                    level.Player.hasDoubleJump = true;
                    level.Player.hasWellImmunity = true;
                    level.Player.hasRechargeJump = true;
                    level.game.showHud = false;
                    level.enemySettings.enemyWellLimit = 2;

                    level.game.currentBG = 1;
                break;
                
                case 12: 
                    level.Player.gravWellLimit = 1;
                    level.Player.antiWellLimit = 1;
                    level.Player.hasGravRockets = true;
                    level.Player.hasAntiRockets = true;
                    level.Player.hasDoubleJump = true;
                    level.Player.hasWellImmunity = true;
                    level.Player.hasRechargeJump = true;
                    level.game.showHud = false;

                    level.obstacleHandler = new ObstacleHandler(level, 0, 30, 0, 0, 0, 0);
                    level.enemySettings.enemyWellLimit = 9;

                    // Index 12 and index 0 are the two cases that append a sound path to
                    // SFXStrings.
                    level.SFXStrings.Add("Sounds/Voices/Stuck");
                    level.game.currentBG = 2;
                break;
                
                case 13: 
                    level.Player.gravWellLimit = 1;
                    level.Player.antiWellLimit = 1;
                    level.Player.hasGravRockets = true;
                    level.Player.hasAntiRockets = true;
                    level.Player.hasDoubleJump = true;
                    level.Player.hasWellImmunity = true;
                    level.Player.hasPermanentWellImmunity = false;
                    level.Player.hasRechargeJump = true;
                    level.game.showHud = false;
                    level.enemySettings.enemyWellLimit = 12;

                    level.obstacleHandler = new ObstacleHandler(level, 0, 22, 10, 0, 0, 0);
                    level.game.currentBG = 2;
                break;

                case 14: 
                    level.Player.gravWellLimit = 1;
                    level.Player.antiWellLimit = 1;
                    level.Player.hasGravRockets = true;
                    level.Player.hasAntiRockets = true;
                    level.Player.hasDoubleJump = true;
                    level.Player.hasWellImmunity = true;
                    level.Player.hasPermanentWellImmunity = true;
                    level.Player.hasRechargeJump = true;
                    level.game.showHud = false;
                    level.enemySettings.enemyWellLimit = 12;

                    // Index 14 is the only case with nonzero fourth and fifth ObstacleHandler
                    // arguments, and it passes zero for the first three.
                    level.obstacleHandler = new ObstacleHandler(level, 0, 0, 0, 18, 10, 0);
                    level.game.currentBG = 1;
                break;
                
                case 15: 
                    level.Player.gravWellLimit = 1;
                    level.Player.antiWellLimit = 1;
                    level.Player.hasGravRockets = true;
                    level.Player.hasAntiRockets = true;
                    level.Player.hasDoubleJump = true;
                    level.Player.hasWellImmunity = true;
                    level.Player.hasPermanentWellImmunity = false;
                    level.Player.hasRechargeJump = true;
                    level.game.showHud = false;
                    level.enemySettings.enemyWellLimit = 12;

                    level.obstacleHandler = new ObstacleHandler(level, 20, 35, 20, 0, 0, 0);
                    level.game.currentBG = 5;
                break;
                
                case 16: 
                    level.Player.gravWellLimit = 1;
                    level.Player.antiWellLimit = 1;
                    level.Player.hasGravRockets = true;
                    level.Player.hasAntiRockets = true;
                    level.Player.hasDoubleJump = true;
                    level.Player.hasWellImmunity = true;
                    level.Player.hasPermanentWellImmunity = true;
                    level.Player.hasRechargeJump = true;
                    level.game.showHud = false;
                    level.enemySettings.enemyWellLimit = 12;

                    level.obstacleHandler = new ObstacleHandler(level, 20, 55, 0, 0, 0, 0);
                    level.game.currentBG = 1;
                break;
                
                // Indices 17 through 22 all use enemy well limit 12, ObstacleHandler(55, 55, ...)
                // and background 1. They differ only in hasPermanentWellImmunity, which is true
                // for 19 and 21 and false for the rest.
                case 17: 
                    level.Player.gravWellLimit = 1;
                    level.Player.antiWellLimit = 1;
                    level.Player.hasGravRockets = true;
                    level.Player.hasAntiRockets = true;
                    level.Player.hasDoubleJump = true;
                    level.Player.hasWellImmunity = true;
                    level.Player.hasPermanentWellImmunity = false;
                    level.Player.hasRechargeJump = true;
                    level.game.showHud = false;
                    level.enemySettings.enemyWellLimit = 12;

                    level.obstacleHandler = new ObstacleHandler(level, 55, 55, 0, 0, 0, 0);
                    level.game.currentBG = 1;
                break;
                
                case 18: 
                    level.Player.gravWellLimit = 1;
                    level.Player.antiWellLimit = 1;
                    level.Player.hasGravRockets = true;
                    level.Player.hasAntiRockets = true;
                    level.Player.hasDoubleJump = true;
                    level.Player.hasWellImmunity = true;
                    level.Player.hasPermanentWellImmunity = false;
                    level.Player.hasRechargeJump = true;
                    level.game.showHud = false;
                    level.enemySettings.enemyWellLimit = 12;
                    level.obstacleHandler = new ObstacleHandler(level, 55, 55, 0, 0, 0, 0);

                    level.game.currentBG = 1;
                break;
                
                case 19: 
                    level.Player.gravWellLimit = 1;
                    level.Player.antiWellLimit = 1;
                    level.Player.hasGravRockets = true;
                    level.Player.hasAntiRockets = true;
                    level.Player.hasDoubleJump = true;
                    level.Player.hasWellImmunity = true;
                    level.Player.hasPermanentWellImmunity = true;
                    level.Player.hasRechargeJump = true;
                    level.game.showHud = false;
                    level.enemySettings.enemyWellLimit = 12;

                    level.obstacleHandler = new ObstacleHandler(level, 55, 55, 0, 0, 0, 0);
                    level.game.currentBG = 1;
                break;

                case 20: 
                    level.Player.gravWellLimit = 1;
                    level.Player.antiWellLimit = 1;
                    level.Player.hasGravRockets = true;
                    level.Player.hasAntiRockets = true;
                    level.Player.hasDoubleJump = true;
                    level.Player.hasWellImmunity = true;
                    level.Player.hasPermanentWellImmunity = false;
                    level.Player.hasRechargeJump = true;
                    level.game.showHud = false;
                    level.enemySettings.enemyWellLimit = 12;
                    level.obstacleHandler = new ObstacleHandler(level, 55, 55, 0, 0, 0, 0);

                    level.game.currentBG = 1;
                break;
                
                case 21: 
                    level.Player.gravWellLimit = 1;
                    level.Player.antiWellLimit = 1;
                    level.Player.hasGravRockets = true;
                    level.Player.hasAntiRockets = true;
                    level.Player.hasDoubleJump = true;
                    level.Player.hasWellImmunity = true;
                    level.Player.hasPermanentWellImmunity = true;
                    level.Player.hasRechargeJump = true;
                    level.game.showHud = false;
                    level.enemySettings.enemyWellLimit = 12;

                    level.obstacleHandler = new ObstacleHandler(level, 55, 55, 0, 0, 0, 0);
                    level.game.currentBG = 1;
                break;
                
                case 22: 
                    level.Player.gravWellLimit = 1;
                    level.Player.antiWellLimit = 1;
                    level.Player.hasGravRockets = true;
                    level.Player.hasAntiRockets = true;
                    level.Player.hasDoubleJump = true;
                    level.Player.hasWellImmunity = true;
                    level.Player.hasPermanentWellImmunity = false;
                    level.Player.hasRechargeJump = true;
                    level.game.showHud = false;
                    level.enemySettings.enemyWellLimit = 12;
                    level.obstacleHandler = new ObstacleHandler(level, 55, 55, 0, 0, 0, 0);

                    level.game.currentBG = 1;
                break;
                
                case 23: 
                    level.Player.gravWellLimit = 1;
                    level.Player.antiWellLimit = 1;
                    level.Player.hasGravRockets = true;
                    level.Player.hasAntiRockets = true;
                    level.Player.hasDoubleJump = true;
                    level.Player.hasWellImmunity = true;
                    level.Player.hasPermanentWellImmunity = false;
                    level.Player.hasRechargeJump = true;
                    level.game.showHud = false;
                    level.enemySettings.enemyWellLimit = 12;

                    // Index 23 uses a seven-argument ObstacleHandler overload, the only case with
                    // a seventh value (200). It also raises the second argument from 55 to 200.
                    level.obstacleHandler = new ObstacleHandler(level, 55, 200, 0, 0, 0, 0, 200);


                    level.game.currentBG = 1;
                break;


                // Any index without its own case, such as 24 or -1, gets every ability, enemy well
                // limit 12 and background 1. It gets no ObstacleHandler and no sound path.
                default: 
                    //Default Settings
                    level.Player.gravWellLimit = 1;
                    level.Player.antiWellLimit = 1;
                    level.Player.hasGravRockets = true;
                    level.Player.hasAntiRockets = true;
                    level.Player.hasDoubleJump = true;
                    level.Player.hasWellImmunity = true;
                    level.Player.hasPermanentWellImmunity = false;
                    level.Player.hasRechargeJump = true;
                    level.game.showHud = false;
                    level.enemySettings.enemyWellLimit = 12;

                    level.game.currentBG = 1;
                break;

            }
        }
    }
}
