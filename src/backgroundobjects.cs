using System;
using System.IO;
using System.Xml.XPath;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using Utility;

namespace PriraRia{
  /// <summary>
  /// Base for decorative level objects: it holds the owning level, a world position and a fade
  /// alpha, and its virtual hooks do nothing until a subclass overrides them.
  /// </summary>
  class backgroundObjects {
    protected Level level; 
    protected Vector2 position;
    public float fade = 1f;
        
    protected Color Color = Color.White;

    public backgroundObjects(Level level, Vector2 position)
    {
      this.level = level;
      this.position = position;
    }

    protected virtual void LoadContent()
        {
     
    }

    public virtual void Update(GameTime gameTime)
        {

    }

    public virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {

    }
    public virtual void FadeOut(float time)   
        {

        }
    public virtual void FadeIn(float time)
    {

    }
  }
  
  /// <summary>
  /// Guide arrow that bobs along its pointing axis and can fade in or out, drawn only when near the
  /// visible area.
  /// </summary>
  class Arrows: backgroundObjects{

    float Rotation;
    Texture2D texture;
    Vector2 tilePosition;    
    Vector2 origin;
    string arrowType;
    float bounce;
    Vector2 bounceVector = Vector2.Zero;
    float rotation;
        

    public Arrows (Level level, Vector2 position, string arrowType):base(level,position)
     {
      this.arrowType = arrowType;
      LoadContent();
     }

    

    protected override void LoadContent()
    {
      // All four directions share the right-pointing sprite and differ only in rotation: right
      // stays at 0, up is -π/2, left is -π, and any other arrowType, such as "down", falls to the
      // else branch at π/2.
      if (arrowType == "right" || arrowType == "up" || arrowType == "left")
      {
          texture = level.Content.Load<Texture2D>("Sprites/HelperImages/rightArrow");
      
      if (arrowType == "up")
      {
          rotation = (float)Math.PI*-.5f;
        
      }
      if (arrowType == "left")
      {
          rotation = (float)Math.PI*-1;
        
      }
      }
      
      else 
      {
          texture = level.Content.Load<Texture2D>("Sprites/HelperImages/rightArrow");
          
          this.rotation = (float)Math.PI*.5f;
      }
      
        origin = new Vector2(texture.Width / 2.0f, texture.Height / 2.0f);
    }

    public override void Update(GameTime gameTime)
    {
        
        
        // Phase rises 4 radians per second, which gives one bob about every 1.57 s, and is offset
        // by -0.75 per unit of X so arrows at different positions bob out of step. The amplitude
        // is 18% of the texture height, so a 40-pixel-tall sprite moves up to 7.2 pixels each way.
        var x = gameTime.TotalGameTime.TotalSeconds * 4 + position.X * -.75f;
        bounce = (float)Math.Sin(x) * 0.18f * texture.Height;
        if (arrowType == "right" || arrowType == "left")
        {
            bounceVector = new Vector2(bounce, 0);
        }
        else
        {
            bounceVector = new Vector2(0, bounce);
        }
    }
    public override void FadeOut(float time)
    {
        // Runs an interpolator from 1 to 0 over .5 that writes each step into fade, which Draw
        // uses as the arrow's alpha.
        level.game.interpolators.Create(1, 0, .5f, a => fade = a.Value, (end) => { return; }); 
        
    }    
   public override void FadeIn(float time)
    {
        level.game.interpolators.Create(0, 1, .5f, a => fade = a.Value, (end) => { return; }); 
    }

    public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
    {
      // Dividing by 64 and 48 turns the position into the same units as level.left, right, top and
      // bottom. The arrow is skipped when it lies more than 3 of those units outside horizontally
      // or 1 vertically.
      tilePosition = new Vector2(position.X/Tile.Width, position.Y/Tile.Height);
        if (level.left > tilePosition.X + 3)
        {
            return;
        }
        if (tilePosition.X - 3 > level.right)
        {
            return;
        }
        if (level.top > tilePosition.Y + 1)
        {
            return;
        }
        if (level.bottom < tilePosition.Y - 1)
        {
            return;
        }
      spriteBatch.Draw(texture, position + bounceVector, null, new Color(255,255,255,fade), rotation, origin, 1.0f, 0, .31f);
    }
  }
}
