/*
 * A pressable button item: touching it while enabled latches it pressed and plays a click once,
 * and it stays pressed until turnOff clears the latch. Activated reports that latch to whatever
 * polls the item, and Draw chooses the pressed or unpressed sprite from the same flag.
 */
using DPSF;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace PriraRia
{
    class Button : BaseItem
    {
        /// <summary>
        /// Sprite drawn while not pressed; the inherited texture field holds the pressed image.
        /// </summary>
        private Texture2D textureUnpressed;

        public bool buttonPressed = false;

        public Button(Level level, Vector2 position, int buttonID)
            : base(level, position) 
		{
            itemID = buttonID;

            LoadContent();
            turnOff();
		}

        public void LoadContent()
        {
            color = Color.White;
            texture = level.Content.Load<Texture2D>("Sprites/Button/buttonPressedSmall");
            textureUnpressed = level.Content.Load<Texture2D>("Sprites/Button/buttonNotPressedSmall");
            // The origin is the centre of the pressed image and is reused for the unpressed one,
            // so both sprites sit centred on position only if the two images share a size.
            origin = new Vector2(texture.Width / 2.0f, texture.Height / 2.0f);
            collectedSound = level.Content.Load<SoundEffect>("Sounds/button/button");
            position = basePosition;
        }

        public override void OnItemCollected()
        {
            if (disabled)
                return;
            // Only the first touch after a reset plays the sound; further touches while already
            // pressed change nothing.
            if (!buttonPressed)
            {
                collectedSound.Play(.45f, 0f, 0f);
                buttonPressed = true;
            }
        }

        public override void EnableItem()
        {
            disabled = false;
        }

        public override void DisableItem()
        {
            disabled = true;
        }

        public override bool RemoveItem()
        {
            return false;
        }

        public override bool Activated()
        {
            return buttonPressed;
        }

        public override void turnOff()
        {
            buttonPressed = false;
        }

        public override void Update(GameTime gameTime)
        {
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (!hidden)
            {
                if (buttonPressed)
                {
                    spriteBatch.Draw(texture, position, null, color, 0f, origin, 1f, SpriteEffects.None, 0f);
                }
                else
                {
                    spriteBatch.Draw(textureUnpressed, position, null, color, 0f, origin, 1f, SpriteEffects.None, 0f);
                }
            }
        }
    }
}
