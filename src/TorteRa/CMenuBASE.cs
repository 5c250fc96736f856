using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace TorteRa
{
    // Copy and paste this text into all menu classes to get the show/draw/update compulsory methods
    public class CMenuBASE : CMenu
    {
        /// <summary>
        /// Each override only forwards to CMenu. A menu copied from this adds its own logic after
        /// the base call.
        /// </summary>
        public override void Show()
        {
            base.Show();
        }

        public override void Draw(SpriteBatch mySpriteBatch)
        {
            base.Draw(mySpriteBatch);
        }

        public override void Update()
        {
            base.Update();
        }

    }
}
