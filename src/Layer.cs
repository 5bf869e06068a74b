using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace PriraRia
{
    class Layer
    {
        /// <summary>
        /// The textures in this layers
        /// </summary>
        public Texture2D[] Textures { get; private set; }
        public float ScrollRate { get; private set; }

        /// <summary>
        /// Construct an instance of Layer
        /// </summary>
        /// <param name="content">content manager</param>
        /// <param name="basePath">file path to images</param>
        /// <param name="scrollRate">how much the layer should move</param>
        public Layer(ContentManager content, string basePath, float scrollRate)
        {
            ScrollRate = scrollRate;

            this.Textures = new Texture2D[1];
            for (int i = 0; i < 1; ++i)
            {
                //load in images
                Texture2D texture = content.Load<Texture2D>(basePath + "_" + i.ToString());
                this.Textures[i] = texture;
            }
        }

        /// <summary>
        /// Draw the textures to create a background
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, float cameraPosition)
        {
      
            //get the width of the textures
            int textureWidth = this.Textures[0].Width; 

            //determine which texture is on the far left
            float startIndex = cameraPosition * this.ScrollRate; 

            //convert to number of textures
            int bgNumberL = (int)Math.Floor(startIndex / textureWidth); 

            //determine which texture is next on the right
            int bgNumberR = bgNumberL + 1; 

            //move the left texture to the left because too far right
            startIndex = (startIndex / textureWidth - bgNumberL) * -textureWidth; 

            //draw LEFT
            spriteBatch.Draw(this.Textures[bgNumberL % this.Textures.Length], new Vector2(startIndex, 0), Color.White); 

            //draw RIGHT
            spriteBatch.Draw(this.Textures[bgNumberR % this.Textures.Length], new Vector2(startIndex + textureWidth, 0), Color.White); 

        }
    }
}
