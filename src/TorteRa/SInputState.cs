/*
 * One frame's snapshot of controller input: directions and buttons, a combined thumbstick X value
 * and paddle buttons, plus Menu properties that map menu actions onto the buttons. Menus compare
 * the current and previous snapshots so they react only to new presses.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace TorteRa
{
    public struct SInputState
    {
        public bool Up;
        public bool Down;
        public bool Left;
        public bool Right;

        public bool ButtonStart;
        public bool ButtonBack;
        public bool ButtonA;
        public bool ButtonB;
        public bool ButtonX;
        public bool ButtonY;

        public bool ButtonLB;
        public bool ButtonRB;

        public float ThumbSticksCombinedX;

        public bool PaddleLeftButton;
        public bool PaddleRightButton;

        public bool MenuUp { get { return Up; } }
        public bool MenuDown { get { return Down; } }
        public bool MenuLeft { get { return Left; } }
        public bool MenuRight { get { return Right; } }
        public bool MenuA { get { return ButtonA; } }
        public bool MenuB { get { return ButtonB; } }
        public bool MenuX { get { return ButtonX; } }
        public bool MenuY { get { return ButtonY; } }
        public bool MenuStart { get { return ButtonStart; } }
        public bool MenuBack { get { return ButtonBack; } }

        /// <summary>
        /// Start works like A and Back works like B; the confirmation menus use MenuBOrBack to
        /// cancel.
        /// </summary>
        public bool MenuAOrStart { get { if (MenuA || MenuStart) return true; else return false; } }
        public bool MenuBOrBack { get { if (MenuB || MenuBack) return true; else return false; } }
        /// <summary>
        /// True when any menu direction or button is set; the shoulder buttons, paddle buttons and
        /// thumbstick value are not included.
        /// </summary>
        public bool AnyMenuPressed { get { if (MenuUp || MenuDown || MenuLeft || MenuRight || MenuA || MenuB || MenuX || MenuY || MenuStart || MenuBack) return true; else return false; } }
        public bool Action { get { return ButtonA; } }
    }
}
