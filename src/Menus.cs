/*
 * Draws and drives an in-game pause menu and a yes/no confirmation dialog, both faded in and out
 * by interpolators created through level.game.interpolators. The show methods set a menu's "up"
 * flag at once and start a fade. That fade's end callback sets the matching "ready" flag. GetInput
 * hands the game pad and keyboard state to one menu only when it is up and ready, so nothing
 * reacts during a fade. Draw renders the dim layer, backdrop and labels, and each item's tint and
 * size come from a 0–1 "selected amount" that is animated when the selection moves. Choices flip
 * shared game flags, exit or restart the game, or mark the level's exit as reached.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Utility;
namespace PriraRia
{
    /// <summary>
    /// Holds the state of both menus in one object. They share menuIsUp, the navigation latch and
    /// the confirm-button latch, so a press or a held direction from one menu carries over into the
    /// other.
    /// </summary>
    class Menus
    {
        #region Attributes
        SpriteFont menuFontTrajan;
        /// <summary>
        /// Backdrop centred behind the confirmation dialog; its width and height decide where the
        /// dialog's rows are placed.
        /// </summary>
        Texture2D PauseMenuOverlay;
        /// <summary>
        /// Supplies content loading, the player whose fade colour is used as the dim layer, the
        /// fade texture, and the game object whose flags these menus read and change.
        /// </summary>
        Level level;
        /// <summary>
        /// Alpha from 0 to 1 for every pause-menu image and label, driven by the fade-in in
        /// showPauseScreen and the fade-out in hidePauseMenu.
        /// </summary>
        float pauseFadeValue = 0;
        /// <summary>
        /// Set as soon as showPauseScreen runs and cleared only when the fade-out ends, so it stays
        /// true while the menu fades away.
        /// </summary>
        bool pauseScreenIsUp = false;
        /// <summary>
        /// True only from the end of the fade-in until a hide starts; outside that window GetInput
        /// ignores the pause menu.
        /// </summary>
        bool pauseScreenIsReady = false;

        /// <summary>
        /// Pause items are numbered 1 to 6 in the order they are drawn from the top: Continue,
        /// mouse mode, controller, show time, exit to main, exit game.
        /// </summary>
        const int pauseMenuMax = 6;
        /// <summary>
        /// 1-based index of the highlighted pause item; it starts on Continue.
        /// </summary>
        int pauseMenuCurrentSelection = 1;
        /// <summary>
        /// Highlight weights from 0 to 1, one per pause item, where 1 means fully selected.
        /// Continue starts at 1 to match the initial selection and all others start at 0.
        /// </summary>
        float continueSelectedAmount = 1;
        float controllerUsingSelectedAmount = 0;
        float exitToMainSelectedAmount = 0;
        float showTimeSelectedAmount = 0;
        float exitGameSelectedAmount = 0;
        float mouseTypeSelectedAmount = 0;

        string mouseMode1 = "Mouse Mode: Type 1";
        string mouseMode2 = "Mouse Mode: Type 2";
        string showTimeMode = "Show Level Time: Yes";
        string dontShowTimeMode = "Show Level Time: No";
        string notUsingController = "Use XBOX Controller: No";
        string usingController = "Use XBOX Controller: Yes";
        string controllerWarning = "If XBOX controller is enabled keyboard will no longer work.";
        Texture2D ControllerHelp;
        /// <summary>
        /// Navigation latch shared by both menus. While it is true, a held stick, D-pad or
        /// direction key does nothing, and it is cleared only once all of them are released, so
        /// each push moves exactly one step. Because it starts true, a direction already held when
        /// a menu opens is ignored.
        /// </summary>
        bool pauseThumbsticks = true;

        /// <summary>
        /// Alpha from 0 to 1 for the dialog's backdrop and text.
        /// </summary>
        float areYouSureFadeValue = 0;
        bool areYouSureMenuIsUp = false;
        bool areYouSureMenuIsReady = false;
        const int areYouSureMenuMax = 2;
        /// <summary>
        /// In the dialog, 1 is No and 2 is Yes, so it always opens on No; noSelectedAmount starts
        /// at 1 to match.
        /// </summary>
        int areYouSureMenuCurrentSelection = 1;
        float yesSelectedAmount = 0;
        float noSelectedAmount = 1;

        /// <summary>
        /// Gates both Draw and GetInput. It is set by either show method and cleared here only when
        /// hidePauseMenu runs with unpause true.
        /// </summary>
        public bool menuIsUp = false;
        /// <summary>
        /// Edge latch for Start, A, Enter and Space, shared by both menus: it is set after a press
        /// acts and cleared when none of them is held. Because it is shared, the press that picks
        /// an exit item on the pause menu cannot also answer the dialog until it is released.
        /// </summary>
        bool actionButtonWasPressed = false;
        bool escapeKeyWasPressed = false;
        /// <summary>
        /// Together with quitToMain this picks the dialog's question and what Yes does. With
        /// neither set, Yes exits the game; with quitToMain, Yes restarts; with newGame, Yes hides
        /// the dialog and marks the level's exit as reached.
        /// </summary>
        bool newGame = false;
        bool quitToMain = false;
        public bool restartGame = false;
        #endregion
        /// <summary>
        /// Content is loaded immediately, so level.Content must be usable when a Menus is built.
        /// </summary>
        public Menus(Level level)
        {
            this.level = level;
            LoadContent();
        }
        private void LoadContent()
        {
            // Pause backdrop, menu font and controller help image, all loaded through the level's
            // content manager.
            PauseMenuOverlay = level.Content.Load<Texture2D>("Menus/pause_overlay");
            menuFontTrajan = level.Content.Load<SpriteFont>("Menus/Trajan");
            ControllerHelp = level.Content.Load<Texture2D>("Sprites/ControllerHelp/controls");
        }
        /// <summary>
        /// Updates and draws the pause screen. If bool pausing is true pause the game.
        /// </summary>
        /// <param name="pausing"></param>
        public void showPauseScreen(bool pausing)
        {
            // A fade starts only when the menu is not already up, so repeat calls do not stack
            // interpolators that fight over pauseFadeValue.
            if (!pauseScreenIsUp)
            {
                // Fades from 0 to 1 over a duration of 0.5. When pausing, the player's fade colour
                // becomes black with alpha up to 0.85, so a value of 0.5 gives 0.425, and Draw
                // uses that colour as the dim layer.
                level.game.interpolators.Create(0, 1,.5f,
                (Interpolator interp) => {
                    pauseFadeValue = interp.Value;
                    if (pausing)
                    {
                        level.Player.fade = new Color(0,0,0, interp.Value*.85f);
                    }
                }, 
                (Interpolator end) => {
                    // Input for the pause menu is accepted only from this point on.
                    pauseScreenIsReady = true;
                }
                );
            }
            // Set before the fade ends, so Draw starts showing the menu at alpha near 0 and it
            // grows from there.
            pauseScreenIsUp = true;
            menuIsUp = true;
            
        }
        /// <summary>
        /// Show the are you sure menu. Bool new game is true if they want a new game.
        /// </summary>
        /// <param name="newGame"></param>
        public void showAreYouSureScreen(bool newGame)
        {
            // This overload never asks about the main menu: it clears quitToMain, so a
            // non-new-game prompt means exiting the game.
            quitToMain = false;
            this.newGame = newGame;
            // Only the new-game prompt pauses the game here and sets the player's fade fully
            // transparent, so that dialog shows without a dim layer.
            if(newGame)
            {
                level.game.gameIsPaused = true;
                // Quick fade
                level.Player.fade = new Color(0, 0, 0, 0);
            }
            // Same guard as in showPauseScreen, so a second call during the fade does not start
            // another one.
            if (!areYouSureMenuIsUp)
            {
                level.game.interpolators.Create(0, 1, .5f,
                (Interpolator interp) =>
                {
                    areYouSureFadeValue = interp.Value;
                },
                (Interpolator end) =>
                {
                    areYouSureMenuIsReady = true;
                    // Re-arming the latch means a direction still held from the pause menu does
                    // not move the dialog's selection.
                    pauseThumbsticks = true;
                }
                );
            }
            areYouSureMenuIsUp = true;
            menuIsUp = true;
        }
        /// <summary>
        /// Same as the one-flag overload, except the caller sets quitToMain; passing true makes Yes
        /// restart the game.
        /// </summary>
        public void showAreYouSureScreen(bool newGame, bool quitToMain)
        {
            this.newGame = newGame;
            this.quitToMain = quitToMain;
            if (newGame)
            {
                level.game.gameIsPaused = true;
                // Quick fade
                level.Player.fade = new Color(0, 0, 0, 0);
            }
            if (!areYouSureMenuIsUp)
            {
                level.game.interpolators.Create(0, 1, .5f,
                (Interpolator interp) =>
                {
                    areYouSureFadeValue = interp.Value;
                },
                (Interpolator end) =>
                {
                    areYouSureMenuIsReady = true;
                    pauseThumbsticks = true;
                }
                );
            }
            areYouSureMenuIsUp = true;
            menuIsUp = true;
        }
        public void Update()
        {
            
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            if (menuIsUp)
            {
                // Copy of the viewport's title-safe rectangle, passed on to both draw methods.
                Rectangle titleSafeArea = new Rectangle(level.game.GraphicsDevice.Viewport.TitleSafeArea.X, level.game.GraphicsDevice.Viewport.TitleSafeArea.Y, level.game.GraphicsDevice.Viewport.TitleSafeArea.Width, level.game.GraphicsDevice.Viewport.TitleSafeArea.Height);
                // Centre of a 1280 by 720 area. All positions below are offsets from it rather
                // than from the actual viewport size.
                Vector2 center = new Vector2(640, 360);

                // Pause the game
                if (pauseScreenIsUp)
                {
                    // The dim rectangle spans -640 to 1920 across and -360 to 1080 down, twice a
                    // 1280 by 720 screen around that centre, tinted by the player's fade colour at
                    // depth 0.91.
                    spriteBatch.Draw(level.fadeTexture, new Rectangle(-640, -360, 2560, 1440), null, level.Player.fade, 0, new Vector2(0, 0), SpriteEffects.None, .91f);
                    DrawPauseMenu(spriteBatch, center, titleSafeArea);
                }

                if (areYouSureMenuIsUp)
                {
                    // While the pause menu fades out behind the dialog, both are up, so the dim is
                    // drawn only once. Once the pause menu is gone, the dialog draws the dim
                    // itself.
                    if (areYouSureMenuIsUp && !pauseScreenIsUp)
                    {
                        spriteBatch.Draw(level.fadeTexture, new Rectangle(-640, -360, 2560, 1440), null, level.Player.fade, 0, new Vector2(0, 0), SpriteEffects.None, .91f);
                    }
                    DrawAreYouSureScreenMenu(spriteBatch, center, titleSafeArea);
                }
            }
        }

        private void DrawAreYouSureScreenMenu(SpriteBatch spriteBatch, Vector2 center, Rectangle titleSafeArea)
        {
            // The backdrop's size is used both to centre it and to place each text row from its
            // top edge.
            Vector2 backGroundSize = new Vector2((float)PauseMenuOverlay.Width, (float)PauseMenuOverlay.Height);

            // Top-left is the centre minus half the size, which centres the backdrop. Depths run
            // 0.91 for the dim, 0.92 for the backdrop and 0.97 for text, which sets their order if
            // the batch sorts by depth.
            spriteBatch.Draw(PauseMenuOverlay, new Vector2(center.X - backGroundSize.X / 2, center.Y - backGroundSize.Y / 2), null, new Color(255, 255, 255, areYouSureFadeValue), 0, new Vector2(0, 0), 1f, SpriteEffects.None, .92f);

            // The heading's origin is half the measured size of level.game.title; the fixed offset
            // added below differs when otherResolution is set.
            Vector2 textOrigin = menuFontTrajan.MeasureString(level.game.title) / 2;
            // Rows are placed from the backdrop's top edge: the heading at +25, the question at
            // +100 and the buttons at +225.
            Vector2 areYouSureMenuPos = new Vector2(center.X, center.Y - (backGroundSize.Y / 2) + 25);

            // Both colours use the fade value as their alpha, so the tint and the fade combine.
            Color normalColor_AreYouSure = new Color(255, 255, 255, areYouSureFadeValue);
            Color selectedColor_AreYouSure = new Color(255, 150, 0, areYouSureFadeValue);
            
            if (level.game.otherResolution)
                spriteBatch.DrawString(menuFontTrajan, "Defy Gravity", areYouSureMenuPos + new Vector2(70, 45), new Color(255, 255, 255, areYouSureFadeValue),
                                                                                                 0, textOrigin, 1, SpriteEffects.None, .97f);
            else
                spriteBatch.DrawString(menuFontTrajan, "Defy Gravity", areYouSureMenuPos + new Vector2(55, 50), new Color(255, 255, 255, areYouSureFadeValue),
                                                         0, textOrigin, 1, SpriteEffects.None, .97f);

            // new game text
            if (newGame)
            {
                // Two-line prompt; measuring the whole string centres the block as a unit.
                string areUSure = "Are you sure you want to start a new game?\nThis will erase your current save.";
                textOrigin = menuFontTrajan.MeasureString(areUSure) / 2;
                areYouSureMenuPos = new Vector2(center.X, center.Y - (backGroundSize.Y / 2) + 100);

                spriteBatch.DrawString(menuFontTrajan, areUSure, areYouSureMenuPos, new Color(255, 255, 255, areYouSureFadeValue),
                                                                                                 0, textOrigin, 1, SpriteEffects.None, .97f);
            }
            // Exit game text
            else
            {
                // The wording depends only on quitToMain, because the newGame case was handled
                // above.
                string areUSure = quitToMain ? "Are you sure you want\nto exit to the main menu?" : "Are you sure you want\nto quit Defy Gravity?";
                textOrigin = menuFontTrajan.MeasureString(areUSure) / 2;
                areYouSureMenuPos = new Vector2(center.X, center.Y - (backGroundSize.Y / 2) + 100);

                spriteBatch.DrawString(menuFontTrajan, areUSure, areYouSureMenuPos, new Color(255, 255, 255, areYouSureFadeValue),
                                                                                                 0, textOrigin, 1, SpriteEffects.None, .97f);
            }

            // Yes Button
            textOrigin = menuFontTrajan.MeasureString("Yes") / 2;
            // Yes sits 100 left of centre and No 100 right of it, which is why left input moves
            // toward Yes (index 2) in GetAreYouSureInput.
            areYouSureMenuPos = new Vector2(center.X-100, center.Y - (backGroundSize.Y / 2) + 225);

            // Lerping by the weight gives both tint and size: a weight of 0.5 draws at scale
            // 1.125, halfway between the normal and selected colours.
            spriteBatch.DrawString(menuFontTrajan, "Yes", areYouSureMenuPos, Color.Lerp(normalColor_AreYouSure, selectedColor_AreYouSure, yesSelectedAmount),
                                                                                            0, textOrigin, MathHelper.Lerp(1f, 1.25f, yesSelectedAmount), SpriteEffects.None, .97f);

            // No Button
            textOrigin = menuFontTrajan.MeasureString("No") / 2;
            // Mirrors Yes on the right, driven by noSelectedAmount.
            areYouSureMenuPos = new Vector2(center.X+100, center.Y - (backGroundSize.Y / 2) + 225);
            spriteBatch.DrawString(menuFontTrajan, "No", areYouSureMenuPos, Color.Lerp(normalColor_AreYouSure, selectedColor_AreYouSure, noSelectedAmount),
                                                                                            0, textOrigin, MathHelper.Lerp(1f, 1.25f, noSelectedAmount), SpriteEffects.None, .97f);

        }
        private void DrawPauseMenu(SpriteBatch spriteBatch, Vector2 center, Rectangle titleSafeArea)
        {
            // The help image is drawn at 0.8 scale. X subtracts half the scaled width to centre
            // it, and Y lifts it by half its unscaled height (integer division) plus 60 (75 × 0.8)
            // above the centre.
            Vector2 controllerHelpPos = new Vector2(center.X - ControllerHelp.Width * .8f / 2, center.Y - ControllerHelp.Height / 2 - 75 * .8f);

            // Game pad users get a single help image; keyboard users get separate icons placed
            // relative to level.game.xOffSet and yOffset.
            if(level.game.usingKeyboard==false)
                spriteBatch.Draw(ControllerHelp, controllerHelpPos, null, new Color(255, 255, 255, pauseFadeValue), 0, new Vector2(0, 0), .8f, SpriteEffects.None, 1);
            else
            {
                spriteBatch.Draw(level.game.CreateAnti, new Vector2(level.game.xOffSet + 10, level.game.yOffset + 27), null, new Color(255, 255, 255, pauseFadeValue), 0, Vector2.Zero, 1f, SpriteEffects.None, 1);
                spriteBatch.Draw(level.game.DestroyAnti, new Vector2(level.game.xOffSet + 12, level.game.yOffset + 70), null, new Color(255, 255, 255, pauseFadeValue), 0, Vector2.Zero, 1f, SpriteEffects.None, 1);

                spriteBatch.Draw(level.game.rightClick, new Vector2(level.game.xOffSet + 204, level.game.yOffset), null, new Color(255, 255, 255, pauseFadeValue), 0, Vector2.Zero, .75f, SpriteEffects.None, 1);
                spriteBatch.Draw(level.game.Ekey, new Vector2(level.game.xOffSet + 209, level.game.yOffset + 65), null, new Color(255, 255, 255, pauseFadeValue), 0, Vector2.Zero, .75f, SpriteEffects.None, 1);

                spriteBatch.Draw(level.game.leftClick, new Vector2(level.game.xOffSet + 480, level.game.yOffset), null, new Color(255, 255, 255, pauseFadeValue), 0, Vector2.Zero, .75f, SpriteEffects.None, 1);
                spriteBatch.Draw(level.game.Qkey, new Vector2(level.game.xOffSet + 484, level.game.yOffset + 65), null, new Color(255, 255, 255, pauseFadeValue), 0, Vector2.Zero, .75f, SpriteEffects.None, 1);

                spriteBatch.Draw(level.game.CreateGrav, new Vector2(level.game.xOffSet + 280, level.game.yOffset + 27), null, new Color(255, 255, 255, pauseFadeValue), 0, Vector2.Zero, 1f, SpriteEffects.None, 1);
                spriteBatch.Draw(level.game.DestroyGrav, new Vector2(level.game.xOffSet + 282, level.game.yOffset + 70), null, new Color(255, 255, 255, pauseFadeValue), 0, Vector2.Zero, 1f, SpriteEffects.None, 1);

                spriteBatch.Draw(level.game.Aim, new Vector2(level.game.xOffSet + 562, level.game.yOffset + 28), null, new Color(255, 255, 255, pauseFadeValue), 0, Vector2.Zero, 1f, SpriteEffects.None, 1);
                spriteBatch.Draw(level.game.Jump, new Vector2(level.game.xOffSet + 562, level.game.yOffset + 68), null, new Color(255, 255, 255, pauseFadeValue), 0, Vector2.Zero, 1f, SpriteEffects.None, 1);

                spriteBatch.Draw(level.game.mouse, new Vector2(level.game.xOffSet + 755, level.game.yOffset), null, new Color(255, 255, 255, pauseFadeValue), 0, Vector2.Zero, .75f, SpriteEffects.None, 1);
                spriteBatch.Draw(level.game.Wkey, new Vector2(level.game.xOffSet + 630, level.game.yOffset + 65), null, new Color(255, 255, 255, pauseFadeValue), 0, Vector2.Zero, .75f, SpriteEffects.None, 1);
                // The Space key is placed after the W key's width, with a gap of 630 or 640
                // depending on otherResolution.
                if (level.game.otherResolution)
                    spriteBatch.Draw(level.game.Spacekey, new Vector2(level.game.xOffSet + level.game.Wkey.Width + 630, level.game.yOffset + 65), null, new Color(255, 255, 255, pauseFadeValue), 0, Vector2.Zero, .75f, SpriteEffects.None, 1);
                else
                    spriteBatch.Draw(level.game.Spacekey, new Vector2(level.game.xOffSet + level.game.Wkey.Width + 640, level.game.yOffset + 65), null, new Color(255, 255, 255, pauseFadeValue), 0, Vector2.Zero, .75f, SpriteEffects.None, 1);
                spriteBatch.Draw(level.game.Shiftkey, new Vector2(level.game.xOffSet + 1035, level.game.yOffset + 15), null, new Color(255, 255, 255, pauseFadeValue), 0, Vector2.Zero, .75f, SpriteEffects.None, 1);
                spriteBatch.Draw(level.game.Skey, new Vector2(level.game.xOffSet + 1065, level.game.yOffset + 64), null, new Color(255, 255, 255, pauseFadeValue), 0, Vector2.Zero, .75f, SpriteEffects.None, 1);

                spriteBatch.Draw(level.game.AntisuitTap, new Vector2(level.game.xOffSet + 820, level.game.yOffset + 28), null, new Color(255, 255, 255, pauseFadeValue), 0, Vector2.Zero, 1f, SpriteEffects.None, 1);
                spriteBatch.Draw(level.game.AntisuitToggle, new Vector2(level.game.xOffSet + 820, level.game.yOffset + 68), null, new Color(255, 255, 255, pauseFadeValue), 0, Vector2.Zero, 1f, SpriteEffects.None, 1);
            }

            // Same tint scheme as the dialog, but faded with pauseFadeValue.
            Color normalColor_Menu = new Color(255, 255, 255, pauseFadeValue);
            Color selectedColor_Menu = new Color(255, 150, 0, pauseFadeValue);

            // Continue game
            Vector2 textOrigin = menuFontTrajan.MeasureString("Continue Game") / 2;
            // Rows are offset from center.Y / 2 = 180: Continue at 430, mouse mode 480, controller
            // 530, show time 580, exit to main 630 and exit game 680. This matches selection
            // indices 1 to 6 from the top, so moving down means +1.
            Vector2 continueMenuPos = new Vector2(center.X, center.Y / 2 + 250);

            spriteBatch.DrawString(menuFontTrajan, "Continue Game", continueMenuPos, Color.Lerp(normalColor_Menu, selectedColor_Menu, continueSelectedAmount),
                                                                                            0, textOrigin, MathHelper.Lerp(1f, 1.25f, continueSelectedAmount), SpriteEffects.None, .97f);
            // Controller Using
            textOrigin = menuFontTrajan.MeasureString(notUsingController) / 2;
            // The origin is measured from the "No" label and used for either label.
            Vector2 controllerUsingMenuPos = new Vector2(center.X, center.Y / 2 + 350);

            // usingKeyboard true shows the "No" label; the label switches on the next draw after
            // the option is toggled.
            if (level.game.usingKeyboard == true)
                spriteBatch.DrawString(menuFontTrajan, notUsingController, controllerUsingMenuPos, Color.Lerp(normalColor_Menu, selectedColor_Menu, controllerUsingSelectedAmount),
                                                                                                            0, textOrigin, MathHelper.Lerp(1f, 1.25f, controllerUsingSelectedAmount), SpriteEffects.None, .97f);
            else
                spriteBatch.DrawString(menuFontTrajan, usingController, controllerUsingMenuPos, Color.Lerp(normalColor_Menu, selectedColor_Menu, controllerUsingSelectedAmount),
                                                                                                            0, textOrigin, MathHelper.Lerp(1f, 1.25f, controllerUsingSelectedAmount), SpriteEffects.None, .97f);

            // Mouse Mode
            textOrigin = menuFontTrajan.MeasureString(mouseMode1) / 2;
            // Sits at 480, between Continue and the controller row, which is why it is item 2.
            Vector2 mouseModeMenuPos = new Vector2(center.X, center.Y /2 + 300);

            if(level.game.normalMouseMode)
                spriteBatch.DrawString(menuFontTrajan, mouseMode1, mouseModeMenuPos, Color.Lerp(normalColor_Menu, selectedColor_Menu, mouseTypeSelectedAmount),
                                                                                            0, textOrigin, MathHelper.Lerp(1f, 1.25f, mouseTypeSelectedAmount), SpriteEffects.None, .97f);
            else
                spriteBatch.DrawString(menuFontTrajan, mouseMode2, mouseModeMenuPos, Color.Lerp(normalColor_Menu, selectedColor_Menu, mouseTypeSelectedAmount),
                                                                                            0, textOrigin, MathHelper.Lerp(1f, 1.25f, mouseTypeSelectedAmount), SpriteEffects.None, .97f);

            // Exit text
            textOrigin = menuFontTrajan.MeasureString("Exit the Game") / 2;
            // The bottom row, 680, is item 6 (pauseMenuMax).
            Vector2 exitGameMenuPos = new Vector2(center.X, center.Y / 2 + 500);

            spriteBatch.DrawString(menuFontTrajan, "Exit the Game", exitGameMenuPos, Color.Lerp(normalColor_Menu, selectedColor_Menu, exitGameSelectedAmount),
                                                                                            0, textOrigin, MathHelper.Lerp(1f, 1.25f, exitGameSelectedAmount), SpriteEffects.None, .97f);
            // Show time
            if (level.game.showLevelTime)
            {
                // Both branches place the row at 580; only the label and its measured origin
                // differ.
                textOrigin = menuFontTrajan.MeasureString(showTimeMode) / 2;
                Vector2 showTimeMenuPos = new Vector2(center.X, center.Y / 2 + 400);
                spriteBatch.DrawString(menuFontTrajan, showTimeMode, showTimeMenuPos, Color.Lerp(normalColor_Menu, selectedColor_Menu, showTimeSelectedAmount),
                                                                                            0, textOrigin, MathHelper.Lerp(1f, 1.25f, showTimeSelectedAmount), SpriteEffects.None, .97f);
            }
            else
            {
                textOrigin = menuFontTrajan.MeasureString(dontShowTimeMode) / 2;
                Vector2 showTimeMenuPos = new Vector2(center.X, center.Y / 2 + 400);
                spriteBatch.DrawString(menuFontTrajan, dontShowTimeMode, showTimeMenuPos, Color.Lerp(normalColor_Menu, selectedColor_Menu, showTimeSelectedAmount),
                                                                                            0, textOrigin, MathHelper.Lerp(1f, 1.25f, showTimeSelectedAmount), SpriteEffects.None, .97f);
            }

            // Exit to main menu
            textOrigin = menuFontTrajan.MeasureString("Exit to Main Menu") / 2;
            // Row at 630, item 5.
            Vector2 exitMainMenuPos = new Vector2(center.X, center.Y / 2 + 450);

            spriteBatch.DrawString(menuFontTrajan, "Exit to Main Menu", exitMainMenuPos, Color.Lerp(normalColor_Menu, selectedColor_Menu, exitToMainSelectedAmount),
                0, textOrigin, MathHelper.Lerp(1f, 1.25f, exitToMainSelectedAmount), SpriteEffects.None, .97f);
        }
        // Input Function for pause menu
        public void GetInput()
        {
            // Reads the game pad for level.game.controllingPlayer and the keyboard once per call;
            // both menu handlers work from this single snapshot.
            GamePadState gamePadState = GamePad.GetState(level.game.controllingPlayer);
            KeyboardState keyboardState = Keyboard.GetState();
            if (menuIsUp)
            {
                // Pause input runs only while the dialog is not up, because both can be up while
                // the pause menu fades out behind the dialog. During any fade neither ready flag
                // holds, so input is dropped.
                if (pauseScreenIsUp && !areYouSureMenuIsUp && pauseScreenIsReady)
                {
                    GetPauseInput(gamePadState, keyboardState);
                }
                else if (areYouSureMenuIsUp && areYouSureMenuIsReady)
                {
                    // The dialog takes input once its fade-in has ended, whether or not the pause
                    // menu is still up.
                    GetAreYouSureInput(gamePadState, keyboardState);
                }
            }
            
        }

        private void GetAreYouSureInput(GamePadState gamePadState, KeyboardState keyboardState)
        {
            // Non-short-circuit | evaluates every check; the result matches ||. Start, A, Enter or
            // Space counts as confirm.
            bool continuePressed =
         gamePadState.IsButtonDown(Buttons.Start) |
         gamePadState.IsButtonDown(Buttons.A) |
         keyboardState.IsKeyDown(Keys.Enter) |
         keyboardState.IsKeyDown(Keys.Space);
            // isPausing is only ever cleared here, once Start, Enter, Escape and Space are all up.
            // While it is set, every input below is ignored.
            if ((gamePadState.IsButtonUp(Buttons.Start) && keyboardState.IsKeyUp(Keys.Enter)) && keyboardState.IsKeyUp(Keys.Escape) && keyboardState.IsKeyUp(Keys.Space))
            {
                level.game.isPausing = false;
            }
            if (!level.game.isPausing)
            {
                int change;
                // Any horizontal input counts: the stick past 0.3 either way, D-pad left or right,
                // A or D, or the arrow keys.
                if (Math.Abs(gamePadState.ThumbSticks.Left.X) > .3 ||
                  gamePadState.IsButtonDown(Buttons.DPadRight) ||
                  gamePadState.IsButtonDown(Buttons.DPadLeft) ||
                  keyboardState.IsKeyDown(Keys.A) || keyboardState.IsKeyDown(Keys.D) ||
                  keyboardState.IsKeyDown(Keys.Left) || keyboardState.IsKeyDown(Keys.Right))
                {
                    //Beginning
                    if (!pauseThumbsticks)
                    {
                        // 0 means no move if the held input points neither way.
                        change = 0;

                        // Kept so the fade below knows which item to dim. At the ends the clamp
                        // leaves the index unchanged (2 + 1 clamps to 2), so no fade starts.
                        int lastSelection = areYouSureMenuCurrentSelection;

                        // Go down
                        if (gamePadState.IsButtonDown(Buttons.DPadLeft) ||
                  gamePadState.ThumbSticks.Left.X < -.3 ||
                  keyboardState.IsKeyDown(Keys.A) || keyboardState.IsKeyDown(Keys.Left))
                        {
                            // Left is checked first, so holding both directions picks left. +1
                            // moves toward Yes (2), which is drawn on the left.
                            change = 1;
                        }

                        // Go up if we decide we want to move in the other way
                        else if (gamePadState.IsButtonDown(Buttons.DPadRight) ||
                  gamePadState.ThumbSticks.Left.X > .3 ||
                  keyboardState.IsKeyDown(Keys.D) || keyboardState.IsKeyDown(Keys.Right))
                        {
                            // Right gives -1, toward No (1), drawn on the right.
                            change = -1;
                        }

                        // Change choices
                        areYouSureMenuCurrentSelection = MathHelper.Clamp(areYouSureMenuCurrentSelection + change, 1, areYouSureMenuMax);

                        // Animate fading in the new selection
                        if (lastSelection != areYouSureMenuCurrentSelection)
                            level.game.interpolators.Create(0, 1, .1f,
                                (Interpolator i) =>
                                {
                                    // Reset the color for the previously selected index
                                    // And set the color for the newly selected index.
                                    switch (lastSelection)
                                    {
                                        // Over a duration of 0.1 the old item's weight falls from
                                        // 1 to 0 while the new one rises from 0 to 1. Moving from
                                        // No to Yes sets noSelectedAmount = 1 - v and
                                        // yesSelectedAmount = v.
                                        case 1:
                                            noSelectedAmount = 1 - i.Value;
                                            break;
                                        case 2:
                                            yesSelectedAmount = 1 - i.Value;
                                            break;
                                    }
                                    // Runs after the first switch, so the new item's weight is
                                    // written last each step.
                                    switch (areYouSureMenuCurrentSelection)
                                    {
                                        case 1:
                                            noSelectedAmount = i.Value;
                                            break;
                                        case 2:
                                            yesSelectedAmount = i.Value;
                                            break;
                                    }
                                }
                                );
                    }
                    // Set whether or not a move happened, so a held direction moves only once.
                    pauseThumbsticks = true;
                }
                else
                {
                    // Reached only when no horizontal input at all is held, keyboard included, so
                    // releasing everything re-arms navigation.
                    if (Math.Abs(gamePadState.ThumbSticks.Left.X) <= .3 && gamePadState.IsButtonUp(Buttons.DPadLeft) && gamePadState.IsButtonUp(Buttons.DPadRight))
                    {
                        pauseThumbsticks = false;
                    }
                }

                // Exit the menu on escape key.
                if (keyboardState.IsKeyDown(Keys.Escape))
                {
                    // Reset to No before hiding, so hideAreYouSureMenu's end callback, which reads
                    // the selection, treats Escape as No. For a new-game prompt this only
                    // unpauses.
                    areYouSureMenuCurrentSelection = 1;
                    // Exit prompts return to the pause menu; the new-game prompt closes outright.
                    if (!newGame)
                    {
                        hideAreYouSureMenu(true);
                    }
                    else
                    {
                        hideAreYouSureMenu(false);
                    }
                }
                if (continuePressed)
                {
                    // Acts once per press; holding the button does nothing more until it is
                    // released.
                    if (!actionButtonWasPressed)
                    {
                        // Index 2 is Yes.
                        if (areYouSureMenuCurrentSelection == 2 /* Yes */ )
                        {
                            // if not a new game and not being quit to main. Must of asked if they wanted to exit the game.
                            if (!newGame && !quitToMain)
                            {
                                // Neither flag set means the question was whether to quit the
                                // game.
                                level.game.Exit();
                            }
                            else if (quitToMain)
                            {
                                // quitToMain is checked before newGame, so it wins if both are
                                // set.
                                level.game.RestartGame();
                            }
                            else
                            {
                                // New-game Yes: when the fade ends the selection is still 2, so
                                // the end callback unpauses and sets level.reachedExit.
                                hideAreYouSureMenu(false);
                            }
                        }
                        else if (areYouSureMenuCurrentSelection == 1 /* NO */ )
                        {
                            // Go back to normal pause menu. 
                            if (!newGame)
                            {
                                // No on an exit prompt goes back to the pause menu.
                                hideAreYouSureMenu(true);
                            }
                            else
                            {
                                // No on the new-game prompt just closes it; its end callback
                                // unpauses because the selection is 1.
                                hideAreYouSureMenu(false);
                            }
                        }
                        // Blocks further actions until every confirm button is released.
                        actionButtonWasPressed = true;
                    }
                }
                else  // !continuePressed
                {
                    // Releasing all confirm buttons re-arms the latch.
                    actionButtonWasPressed = false;
                }
            }
        }


        /// <summary>
        /// Same structure as GetAreYouSureInput, but vertical: down is +1 and the index runs from 1
        /// to 6.
        /// </summary>
        private void GetPauseInput(GamePadState gamePadState, KeyboardState keyboardState)
        {

            bool continuePressed =
         gamePadState.IsButtonDown(Buttons.Start) |
         gamePadState.IsButtonDown(Buttons.A) |
         keyboardState.IsKeyDown(Keys.Enter) |
         keyboardState.IsKeyDown(Keys.Space);
            // isPausing is cleared only once Start, Enter, Escape and Space are all up.
            if ((gamePadState.IsButtonUp(Buttons.Start) && keyboardState.IsKeyUp(Keys.Enter)) && keyboardState.IsKeyUp(Keys.Escape) && keyboardState.IsKeyUp(Keys.Space))
            {
                level.game.isPausing = false;
            }
            if (!level.game.isPausing)
            {
                int change;
                // Any vertical input counts: the stick past 0.3, D-pad up or down, W or S, or the
                // arrow keys.
                if (Math.Abs(gamePadState.ThumbSticks.Left.Y) > .3 ||
                  gamePadState.IsButtonDown(Buttons.DPadDown) ||
                  gamePadState.IsButtonDown(Buttons.DPadUp) ||
                  keyboardState.IsKeyDown(Keys.W) || keyboardState.IsKeyDown(Keys.S) ||
                  keyboardState.IsKeyDown(Keys.Down) || keyboardState.IsKeyDown(Keys.Up))
                {
                    //Beginning
                    if (!pauseThumbsticks)
                    {
                        change = 0;

                        // Kept so the fade can dim the old item; clamping at 1 or 6 leaves the
                        // index unchanged and no fade starts.
                        int lastSelection = pauseMenuCurrentSelection;

                        // Go down
                        if (gamePadState.IsButtonDown(Buttons.DPadDown) ||
                  gamePadState.ThumbSticks.Left.Y < -.3 ||
                  keyboardState.IsKeyDown(Keys.S) || keyboardState.IsKeyDown(Keys.Down))
                        {
                            // Down is checked first, so holding both directions moves down.
                            change = 1;
                        }

                        // Go up if we decide we want to move in the other way
                        else if (gamePadState.IsButtonDown(Buttons.DPadUp) ||
                  gamePadState.ThumbSticks.Left.Y > .3 ||
                  keyboardState.IsKeyDown(Keys.W) || keyboardState.IsKeyDown(Keys.Up))
                        {
                            // Up gives -1, toward Continue.
                            change = -1;
                        }

                        // Change choices
                        pauseMenuCurrentSelection = MathHelper.Clamp(pauseMenuCurrentSelection + change, 1, pauseMenuMax);
                        // menuIsUp is already true whenever this handler runs.
                        menuIsUp = true;
                        // Animate fading in the new selection
                        if (lastSelection != pauseMenuCurrentSelection)
                            level.game.interpolators.Create(0, 1, .1f,
                                (Interpolator i) =>
                                {
                                    // Reset the color for the previously selected index
                                    // And set the color for the newly selected index.
                                    switch (lastSelection)
                                    {
                                        // Each index clears its own weight: 1 Continue, 2 mouse
                                        // mode, 3 controller, 4 show time, 5 exit to main, 6 exit
                                        // game.
                                        case 1:
                                            continueSelectedAmount = 1 - i.Value;
                                            break;
                                        case 2:
                                            mouseTypeSelectedAmount = 1 - i.Value;
                                            break;
                                        case 3:
                                            controllerUsingSelectedAmount = 1 - i.Value;
                                            break;
                                        case 4:
                                            showTimeSelectedAmount = 1 - i.Value;
                                            break;
                                        case 5:
                                            exitToMainSelectedAmount = 1 - i.Value;
                                            break;
                                        case 6:
                                            exitGameSelectedAmount = 1 - i.Value;
                                            break;
                                    }
                                    // The cases are in a different order and 6 is written as
                                    // pauseMenuMax, but each index maps to the same weight as in
                                    // the switch above.
                                    switch (pauseMenuCurrentSelection)
                                    {
                                        case 1:
                                            continueSelectedAmount = i.Value;
                                            break;
                                        case 2:
                                            mouseTypeSelectedAmount = i.Value;
                                            break;
                                        case 4:
                                            showTimeSelectedAmount = i.Value;
                                            break;
                                        case 3:
                                            controllerUsingSelectedAmount = i.Value;
                                            break;
                                        case pauseMenuMax:
                                            exitGameSelectedAmount = i.Value;
                                            break;
                                        case 5:
                                            exitToMainSelectedAmount = i.Value;
                                            break;
                                    }
                                }
                                );
                    }
                    // Set after any vertical input, so a held direction moves only one step.
                    pauseThumbsticks = true;
                }
                else
                {
                    // Reached only when nothing vertical is held, keyboard included.
                    if (Math.Abs(gamePadState.ThumbSticks.Left.Y) <= .3 && gamePadState.IsButtonUp(Buttons.DPadUp) && gamePadState.IsButtonUp(Buttons.DPadDown))
                    {
                        pauseThumbsticks = false;
                    }
                }

                // Exit the menu on escape key.
                if (keyboardState.IsKeyDown(Keys.Escape))
                {
                    // Escape closes the menu and unpauses. Because this is else-if, a confirm
                    // press in the same frame is ignored.
                    hidePauseMenu(true);
                }
                else if (continuePressed)
                {
                    if (!actionButtonWasPressed)
                    {
                        // Continue resumes play as Escape does.
                        if (pauseMenuCurrentSelection == 1)
                        {
                            hidePauseMenu(true);
                        }
                        else if (pauseMenuCurrentSelection == pauseMenuMax)
                        {
                            // The dialog is shown first, so GetInput routes to it at once; then
                            // this menu fades out without unpausing. Once it is gone, Draw lets
                            // the dialog draw the dim.
                            showAreYouSureScreen(false);
                            hidePauseMenu(false);
                        }
                        else if (pauseMenuCurrentSelection == 5)
                        {
                            // Same as exit game, but quitToMain makes Yes restart the game.
                            showAreYouSureScreen(false, true);
                            hidePauseMenu(false);
                        }
                        else if (pauseMenuCurrentSelection == 3)
                        {
                            // Flipping this changes the help graphics and the row label on the
                            // next draw.
                            if (level.game.usingKeyboard)
                                level.game.usingKeyboard = false;
                            else
                                level.game.usingKeyboard = true;
                        }
                        else if (pauseMenuCurrentSelection == 2)
                        {
                            // Only the flag is flipped here; the label follows it.
                            if (level.game.normalMouseMode)
                                level.game.normalMouseMode = false;
                            else
                                level.game.normalMouseMode = true;
                        }
                        else if (pauseMenuCurrentSelection == 4)
                        {
                            // Only the flag is flipped here; the label follows it.
                            if (level.game.showLevelTime)
                                level.game.showLevelTime = false;
                            else
                                level.game.showLevelTime = true;
                        }
                        // Set after any action, including a press with no matching branch.
                        actionButtonWasPressed = true;
                    }
                }
                else  // !continuePressed
                {
                    // Releasing every confirm button re-arms the latch.
                    actionButtonWasPressed = false;
                }
            }
        }

        /// <summary>
        /// Fades the pause menu out over a duration of 0.5. With unpause true it also lifts the dim
        /// and resumes play at the end; otherwise the game stays paused for the dialog.
        /// </summary>
        private void hidePauseMenu(bool unpause)
        {
            // Cleared first, so GetInput stops handling this menu for the whole fade-out.
            pauseScreenIsReady = false;
            // Bye bye pause screen
            level.game.interpolators.Create(1, 0, .5f,
                (Interpolator i) =>
                {
                    pauseFadeValue = i.Value;
                    // The dim alpha falls from 0.6 to 0 with the fade value, so a value of 0.5
                    // gives 0.3. Without unpause the player's fade is left alone, so the dialog
                    // keeps the dim.
                    if (unpause)
                    {
                        if (unpause)
                            level.Player.fade = new Color(0, 0, 0, i.Value * .6f);
                    }
                },
                (Interpolator end) =>
                {
                    // Cleared only at the end, so Draw keeps showing the fading menu until then.
                    pauseScreenIsUp = false;
                    if (unpause)
                    {
                        // Only a real unpause closes the menus and resumes the game and its
                        // timers.
                        menuIsUp = false;
                        level.game.gameIsPaused = false;
                        // Resume the timer
                        level.game.timers.resumeAllTimers();
                    }

                    // Go Back To Defaults
                    pauseMenuCurrentSelection = 1;
                    // Selection and weights are reset so the next opening starts on Continue, and
                    // the latch is re-armed against held input.
                    continueSelectedAmount = 1;
                    exitToMainSelectedAmount = 0;
                    exitGameSelectedAmount = 0;
                    controllerUsingSelectedAmount = 0;
                    mouseTypeSelectedAmount = 0;
                    showTimeSelectedAmount = 0;
                    pauseThumbsticks = true;
                }
                );
        }

        /// <summary>
        /// Fades the dialog out over a duration of 0.5. With pause true the pause menu fades back
        /// in at the same time; with pause false the outcome is decided from the selection when the
        /// fade ends.
        /// </summary>
        private void hideAreYouSureMenu(bool pause)
        {
            // Cleared first, so GetInput stops routing to the dialog during its fade-out.
            areYouSureMenuIsReady = false;
            if (pause)
            {
                // Fades the pause menu in again with pausing false, so the player's fade is not
                // touched and the dim already on screen stays.
                showPauseScreen(false);
            }
            // Bye bye
            level.game.interpolators.Create(1, 0, .5f,
                (Interpolator interp) =>
                {
                    // Alpha runs from 1 down to 0 over the fade.
                    areYouSureFadeValue = interp.Value;
                },
                (Interpolator end) =>
                {

                    // Go Back To Defaults
                    noSelectedAmount = 1;
                    // Weights go back to their opening state, with No highlighted.
                    yesSelectedAmount = 0;
                    // Once this is cleared, GetInput can route to the pause menu again if it is
                    // up.
                    areYouSureMenuIsUp = false;
                    pauseThumbsticks = true;
                    // The selection read here is the one at the end of the fade. With pause false,
                    // No only unpauses, and Yes also sets level.reachedExit.
                    if (!pause && areYouSureMenuCurrentSelection == 1 /* NO */ )
                    {
                        level.game.gameIsPaused = false;
                    }
                    else if (!pause && areYouSureMenuCurrentSelection == 2 /* YES */ )
                    {
                        level.game.gameIsPaused = false;
                        level.reachedExit = true;
                    }
                    // Reset last, after the checks above have read it, so the next opening starts
                    // on No.
                    areYouSureMenuCurrentSelection = 1;
                }
                );
        }
    }
}
