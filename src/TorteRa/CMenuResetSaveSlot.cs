/*
 * Yes/No panel for clearing the save slot chosen in the slot selector. Either answer goes back to
 * the selector; Yes first replaces that slot with a fresh one and writes every slot to storage.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace TorteRa
{
    public class CMenuResetSaveSlot : CMenu
    {
        private string ResetSaveSlotQuestion;

        /// <summary>
        /// The game title is shown above the panel only while no game is running.
        /// </summary>
        public override bool ShowGameTitleAndDrawMenuBelow
        {
            get
            {
                return (Gameplay.GameplayState == EGameplayState.NoGame);
            }
        }

        public override void Show()
        {
            base.Show();
            // The question uses a 1-based slot number: SelectedIndex 2 reads as slot 3.
            ResetSaveSlotQuestion = Texts.MenuResetSaveSlot_Question + " " + Texts.SaveSlot + " " + (Globals.MenuSaveSlotSelector.SelectedIndex + 1).ToString() + "?";
            MenuItems.Clear();
            PanelContentGridHeight = 3;
            PanelContentWidth = Convert.ToInt32(Textures.MenuSpriteFont.MeasureString(ResetSaveSlotQuestion).X);
        }

        public override void Draw(SpriteBatch mySpriteBatch)
        {
            base.Draw(mySpriteBatch);
            DrawTwoButtonsWithOptionaMessage(mySpriteBatch, Texts.Yes, Texts.No, ResetSaveSlotQuestion);
        }

        public override void Update()
        {
            base.Update();

            if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
            {
                Sounds.MenuSelect.Play();
                // A new CSaveSlot holds the starting values (first level, starting lives, zero
                // score, not completed). SaveSaveSlots swallows errors, so a failed write leaves
                // the reset only in memory.
                Globals.SaveSlots[Globals.MenuSaveSlotSelector.SelectedIndex] = new CSaveSlot();
                Globals.SaveSaveSlots();
                Globals.MenuSaveSlotSelector.Show();
                return;
            }

            if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
            {
                Sounds.MenuSelect.Play();
                Globals.MenuSaveSlotSelector.Show();
            }
        }
    }
}
