using System;

namespace TorteRa
{
    // A menu item is a line of text with a funcionality
    public class SMenuItem
    {
        public delegate void ExecuteEventHandler();
        public event ExecuteEventHandler ExecuteEvent;

        public String Text;
        public bool Disabled;
        public bool BlockUpAndDownWhenLeftOrRightPressed; // Avoid jumping between different menu items when the player is trying to move left or right mistakenly.

        public void Execute()
		{
			// Disabled items and items without a handler make no sound and do nothing.
			if ((!Disabled) && (ExecuteEvent != null))
			{
				// Kept so MenuManager can hold an exit until this sound finishes; it starts before
				// the handler runs.
				MenuManager.LastPlayingSound = Sounds.MenuSelect.CreateInstance();
				MenuManager.LastPlayingSound.Play();
				
				ExecuteEvent();
			}
		}

        /// <summary>
        /// BlockUpAndDownWhenLeftOrRightPressed defaults to false.
        /// </summary>
        public static SMenuItem CreateNew(String text, ExecuteEventHandler executeMethod, bool disabled)
        {
            return CreateNew(text, executeMethod, disabled, false);
        }
        
		public static SMenuItem CreateNew(String text, ExecuteEventHandler executeMethod, bool disabled, bool blockUpAndDownWhenLeftOrRightPressed)
        {
            SMenuItem thisObject = new SMenuItem();
            thisObject.Text = text;
            thisObject.Disabled = disabled;
            thisObject.BlockUpAndDownWhenLeftOrRightPressed = blockUpAndDownWhenLeftOrRightPressed;
            if (executeMethod != null) thisObject.ExecuteEvent += executeMethod;

            return thisObject;
        }
    }
}
