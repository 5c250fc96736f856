/*
 * Builds and runs the main menu. Show fills the item list according to whether a game is in
 * progress and whether the game is a trial. Update resumes the game on Start or Back and runs the
 * selected item on A, and each item's handler opens another menu or closes this one. The trial
 * check runs again every frame, so once the trial ends the unlock item is dropped and the panel is
 * resized, with the selection kept inside the shorter list.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace TorteRa
{
    // The main menu of the game
    public class CMenuMain : CMenu
    {
        public override void Show()
		{
			Show(true);
		}
		
        /// <summary>
        /// The list is rebuilt from scratch on every call. With a game in progress, Continue Game
        /// sits at index 0; otherwise New Game does.
        /// </summary>
        public void Show(bool resetSelectedIndex)
        {
            base.Show();

            base.MenuItems.Clear();
            if (Gameplay.GameplayState != EGameplayState.NoGame) MenuItems.Add(SMenuItem.CreateNew(Texts.MenuMain_ContinueGame, ContinueGameEventHandler, false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.MenuMain_NewGame, NewGameEventHandler, false));
            if (Globals.IsTrial) MenuItems.Add(SMenuItem.CreateNew(Texts.MenuMain_UnlockFullGame, UnlockFullGameEventHandler, false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.MenuMain_HighScores, MainMenu_HighScoresEventHandler, false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.MenuMain_Options, OptionsEventHandler, false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.MenuMain_Help, HelpEventHandler, false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.MenuMain_Credits, CreditsEventHandler, false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.MainMenu_Exit, ExitEventHandler, false));
            SetMainMenuAccordingToIsTrial();

            // Passing false keeps the previous selection; the trial check just above has already
            // reset it if it no longer fits the list.
            if (resetSelectedIndex) SetMainMenuInitialSelectedIndex();
            MenuItemsGridY = 0;
        }

        public override void Update()
        {
            base.Update();

			SetMainMenuAccordingToIsTrial();
			
            // Each check fires only on the frame a button goes from released to pressed, so
            // holding it does not repeat. With no game in progress the press is ignored.
            if ((Input.PressedState.MenuStart && !Input.PreviousPressedState.MenuStart) ||
                (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack))
            {
                if (Gameplay.GameplayState != EGameplayState.NoGame)
                {
                    // The sound is played here because the handler is called directly, not through
                    // SMenuItem.Execute, which plays it for menu items.
                    Sounds.MenuSelect.Play();
                    ContinueGameEventHandler();
                }
            }

            if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
            {
                MenuItems[SelectedIndex].Execute();
            }
        }

        public override bool ShowGameTitleAndDrawMenuBelow
        {
            get { return Gameplay.GameplayState == EGameplayState.NoGame; }
        }

        private void SetMainMenuAccordingToIsTrial()
        {
			if (!Globals.IsTrial)
			{
				// Removes only the first matching item and stops, since removing shifts the later
				// indexes; if the removed item was selected, the selection returns to the start.
				for (int i = 0; i < MenuItems.Count; i++)
				{
					if (MenuItems[i].Text == Texts.MenuMain_UnlockFullGame)
					{
						MenuItems.RemoveAt(i);
						if (SelectedIndex == i) SetMainMenuInitialSelectedIndex();
						break;
					}
				}
			}
			
			// For example, with index 7 selected in an eight-item list, removing one item leaves
			// seven; 7 >= 7, so the selection is reset.
			if (SelectedIndex >= MenuItems.Count) SetMainMenuInitialSelectedIndex();
            PanelContentWidth = GetLongestMenuiItemStringWidth();
            PanelContentGridHeight = MenuItems.Count;
		}

        public void SetMainMenuInitialSelectedIndex()
        {
            SelectedIndex = 0;
            // Assumes the list is not empty; every item built by Show is enabled, so this picks
            // index 0 there.
            if (MenuItems[SelectedIndex].Disabled) SelectedIndex = 1;
        }

        private void MainMenu_HighScoresEventHandler()
        {
			if (Globals.IsTrial)
			{
				new CMenuDemoAdForHighScores().Show();
				return;
			}
			
			CMenuHighScores menu = new CMenuHighScores();
            menu.Show(false);
        }

        private void ContinueGameEventHandler()
        {
            DisableMenu();
        }

        private void NewGameEventHandler()
        {
            // If no game is running, go to the save game select, otherwise give the option to continue playing without being penalized, reset score and save game,
            // or confirm that the player is giving up playing to start a new game.
            if (Gameplay.GameplayState == EGameplayState.NoGame)
            {
                Globals.MenuSaveSlotSelector.Show();
			}
            else
            {
                CMenuNewGameConfirmation menu = new CMenuNewGameConfirmation();
                menu.Show();
            }
        }

        private void HelpEventHandler()
        {
			CMenuHelpItems menu = new CMenuHelpItems();
			menu.Show();
        }
		
		private void CreditsEventHandler()
        {
            CMenuCredits menu = new CMenuCredits();
            menu.Show();
        }
		
        private void OptionsEventHandler()
        {
            Globals.MenuOptions.Show(true);
        }

        private void ExitEventHandler()
        {
			if (Gameplay.GameplayState == EGameplayState.NoGame)
			{
				// With no game, exit is deferred: MenuManager.Update waits until the select sound
				// started by SMenuItem.Execute has stopped, then exits.
				MenuManager.WaitingSoundToExit = true;
				return;
			}
			
            CMenuExitConfirmation menu = new CMenuExitConfirmation();
            menu.Show();
        }
		
		private void UnlockFullGameEventHandler()
		{
			ShowBuy();
		}
    }
}
