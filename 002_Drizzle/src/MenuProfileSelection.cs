using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using SynoRel;

using Drizzle_Xbox_360.Localization;

namespace Drizzle_Xbox_360
{
    public class MenuProfileSelection
    {
        int iPlayerSelecting = -1;

        PlayerSelectionState[] playerStates = new PlayerSelectionState[4];
        Player[] playerList = new Player[4];
        ProfileMenuState menuState;

        IAsyncResult asyncResult;
        Sprite[] playerPanels = new Sprite[4];
        PadIndicator[] playerPads = new PadIndicator[4];
        MenuProfileDetails profileDetails = new MenuProfileDetails();

        int iSelectedTeam;

        bool bCoopMode;
        bool bShowCoopProfile;
        bool allReady;

        Sprite sAButton;
        Sprite sBButton;
        Sprite sYButton;
        Sprite sBackground;
        Sprite sHarvey;
        Sprite sHand;
        Sprite sTitle;
        ExString sLeftLabel;
        ExString sRightLabel;
        MessageBox mTeamSelect = new MessageBox();
        MessageBox mbConfirmNew = new MessageBox();

        float fInputTimer;

        bool startToPlay;
        ExString sBuyNowLabel = new ExString();

        /// <summary>
        /// Called at the start of the game to initialise the assets
        /// </summary>
        public void initialise()
        {
            sAButton = new Sprite();
            sBButton = new Sprite();
            sYButton = new Sprite();
            sBackground = new Sprite();
            sHand = new Sprite();
            sHarvey = new Sprite();
            sTitle = new Sprite();

            sLeftLabel = new ExString();
            sLeftLabel.initialise(DrizzleGame.sLargeFont, Color.White);
            sLeftLabel.setAlignment(StringAlignment.Left);
            sLeftLabel.setText(Strings.BCancel);
            sLeftLabel.setScale(0.5f);
            sLeftLabel.setPosition(GameHelper.MarginLeft, GameHelper.MarginBottom - sLeftLabel.getHeight());

            sRightLabel = new ExString();
            sRightLabel.initialise(DrizzleGame.sLargeFont, Color.White);
            sRightLabel.setAlignment(StringAlignment.Right);
            sRightLabel.setText(Strings.ProfileStartContinue);
            sRightLabel.setScale(0.5f);
            sRightLabel.setPosition(GameHelper.MarginRight, GameHelper.MarginBottom - sRightLabel.getHeight());

            for (int i = 0; i < playerPanels.Length; i++)
            {
                playerPanels[i] = new Sprite();
                playerPanels[i].initialise(ContentLoader.getTexture("MenuProfilePlayerPanel"));
            }
            for (int i = 0; i < playerPads.Length; i++)
            {
                playerPads[i] = new PadIndicator();
                playerPads[i].initialise();
                playerPads[i].setScale(0.5f);
            }

            sBackground.initialise(ContentLoader.getTexture("MenuProfileBG"));
            sHand.initialise(ContentLoader.getTexture("MenuProfileHand"));
            sHand.setPivot(sHand.getWidth() / 2, 0);

            sHarvey.initialise(ContentLoader.getTexture("MenuProfileHarvey"));
            sHarvey.setPivot(sHarvey.getWidth() / 2, 0);

            sTitle.initialise(ContentLoader.getTexture("MenuProfileTitle"));
            sTitle.setPivot(sTitle.getWidth() / 2, 0);
            sTitle.setPosition(GameHelper.getScreenWidth() / 2, 0);

            profileDetails.initialise();

            mbConfirmNew.initialise(ContentLoader.getTexture("MessageBoxError"));
            mbConfirmNew.setText(Strings.ProfileNewGameConfirm, Strings.BCancel, Strings.AConfirm);
            mbConfirmNew.setPosition(GameHelper.getScreenWidth() / 2 - mbConfirmNew.getWidth() / 2, GameHelper.getScreenHeight() / 2 - mbConfirmNew.getHeight() / 2);

            mTeamSelect.initialise(ContentLoader.getTexture("MessageBoxError"));
            mTeamSelect.setText("", Strings.ProfileDeleteClose, Strings.ProfileNewSelect);
            mTeamSelect.setPosition(GameHelper.getScreenWidth() / 2 - mTeamSelect.getWidth() / 2, GameHelper.getScreenHeight() / 2 - mTeamSelect.getHeight() / 2);

            if (Guide.IsTrialMode)
            {
                sBuyNowLabel.initialise(DrizzleGame.sLargeFont, Color.White);
                sBuyNowLabel.setText(Strings.YBuyGame);
                sBuyNowLabel.setAlignment(StringAlignment.Center);
                sBuyNowLabel.setScale(0.5f);
                sBuyNowLabel.setPosition(GameHelper.getScreenWidth() / 2, GameHelper.MarginBottom - sBuyNowLabel.getHeight());

            }

            startToPlay = false;
        }

        /// <summary>
        /// Begins a new Profile Selection from scratch
        /// </summary>
        public void reset()
        {
            bCoopMode = !GameMenu.bSinglePlayer;

            for (int i = 0; i < playerList.Length; i++)
            {
                playerStates[i] = PlayerSelectionState.Join;
                playerList[i] = null;
            }

            profileDetails.reset();

            bShowCoopProfile = false;

            menuState = ProfileMenuState.Selection;

            startToPlay = false;
        }

        /// <summary>
        /// Check for player input
        /// </summary>
        public void checkInput()
        {

            if (mbConfirmNew.isVisible())
            {
            #if XBOX360
                if (GamePadManager.isConnected(playerList[0].playerGamer.PlayerIndex))
                {
                    if (GamePadManager.aButtonPressed(playerList[0].playerGamer.PlayerIndex))
                    {
                        if (bCoopMode)
                        {
                            playerList[0].clearCoopData();
                            profileDetails.enterTeamName();
                        }
                        else
                        {
                            playerList[0].clearCareerData();
                        }
                        playerList[0].saveProfile();
                        mbConfirmNew.hide();

                    }

                    if (Guide.IsTrialMode)
                    if (GamePadManager.yButtonPressed(playerList[0].playerGamer.PlayerIndex))
                    {
                        Guide.ShowMarketplace(playerList[0].playerGamer.PlayerIndex);
                    }

                    if (GamePadManager.bButtonPressed(playerList[0].playerGamer.PlayerIndex))
                    {
                        mbConfirmNew.hide();
                        return;
                    }
                }
            #endif
            }
            else
            {
                if (bCoopMode)
                {
                    checkInputCoOp();
                }
                else
                {
                    checkInputSinglePlayer();
                }
                if (Guide.IsTrialMode)
                { /// Check for buy
                    for (int i = 0; i < playerList.Length; i++)
                    {
                        if (playerList[i] == null)
                        {
                            return;
                        }
                        if (GamePadManager.yButtonPressed(playerList[i].playerGamer.PlayerIndex))
                        {
                            try
                            {
                                Guide.ShowMarketplace(playerList[i].playerGamer.PlayerIndex);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The control flow for single player
        /// </summary>
        public void checkInputSinglePlayer()
        {
#if XBOX360
            if (playerList[0] != null)
                if (GamePadManager.xButtonPressed(playerList[0].playerGamer.PlayerIndex) && playerList[0].operationFinished())
                    mbConfirmNew.show();

            // Process Input
            for (int i = 0; i < 4; i++)
            {
                if (GamePadManager.isConnected((PlayerIndex)i))
                {
                    if (GamePadManager.aButtonPressed((PlayerIndex)i) || GamePadManager.startButtonPressed((PlayerIndex)i))
                    {
                        switch (playerStates[0])
                        {
                            default:
                                break;
                            case PlayerSelectionState.Join:
                                {
                                    if (playerList[0] == null)
                                    {
                                        // 'Join' the game
                                        int iGamerIndex = -1;
                                        for (int j = 0; j < Gamer.SignedInGamers.Count; j++)
                                        {
                                            if (Gamer.SignedInGamers[j].PlayerIndex == (PlayerIndex)i)
                                            {
                                                iGamerIndex = j;
                                                break;
                                            }
                                        }
                                        if (iGamerIndex == -1)
                                        {
                                            // No profile is signed in, so open up the signing in prompt
                                            if (!Guide.IsVisible)
                                            {
                                                Guide.ShowSignIn(1, false);
                                            }
                                            break;
                                        }
                                        startToPlay = true;
                                        playerList[0] = new Player();
                                        playerList[0].playerGamer = Gamer.SignedInGamers[iGamerIndex];
                                        playerStates[0] = PlayerSelectionState.DeviceSelect;
                                    }
                                    break;
                                }
                            case PlayerSelectionState.Finished:
                                {
                                    if ((int)playerList[0].playerGamer.PlayerIndex == i)
                                    {
                                        PlayerController.clear();
                                        PlayerController.add(playerList[0]);
                                        for (int j = 0; j < 4; j++)
                                        {
                                            GameSettings.playerTypes[j] = PlayerType.Hand;
                                        }


                                        DrizzleGame.audioEngine.GetCategory("Default").SetVolume(1.75f * PlayerController.getPlayer(0).getAudioVolume());
                                        Music.setMusicVolume(PlayerController.getPlayer(0).getMusicVolume());

                                        DrizzleGame.soundBank.PlayCue("MenuSelect");
                                        GameMenu.state = GameMenuState.ModeSelect;
                                    }
                                    break;
                                }
                        }
                    }
                    if (GamePadManager.bButtonPressed((PlayerIndex)i))
                    {
                        startToPlay = false;
                        if (playerList[0] != null)
                        {
                            // 'Leave' the game
                            // Clear the player slot
                            if ((int)playerList[0].playerGamer.PlayerIndex == i)
                            {
                                playerList[0] = null;
                                playerStates[0] = PlayerSelectionState.Join;
                            }
                        }
                        else
                        {
                            // Go see the mother
                            DrizzleGame.soundBank.PlayCue("Back");
                            GameMenu.state = GameMenuState.Title;
                            return;
                        }
                    }
                }
            }
        #endif
        }

        /// <summary>
        /// Check input for Co-Op mode
        /// </summary>
        public void checkInputCoOp()
        {
            
        #if XBOX360
            switch (menuState)
            {
                default:
                    break;
                case ProfileMenuState.Selection:
                case ProfileMenuState.Details:
                    {

                        if (playerList[0] != null)
                            if (bShowCoopProfile)
                                if (GamePadManager.xButtonPressed(playerList[0].playerGamer.PlayerIndex) && playerList[0].operationFinished())
                                    mbConfirmNew.show();

                        // Process Input
                        for (int i = 0; i < 4; i++)
                        {
                            if (GamePadManager.isConnected((PlayerIndex)i))
                            {
                                /// Check for Next character Selection
                                if (GamePadManager.getLeftStickX((PlayerIndex)i) > 0.4f || GamePadManager.getLeftStickX((PlayerIndex)i) < -0.4f)
                                {
                                    if (fInputTimer >= 0.25f)
                                    {
                                        if(bCoopMode)
                                        {
                                            int p = -1;
                                            for (int j = 0; j < playerList.Length; j++)
                                            {
                                                if (playerList[j] != null)
                                                    if ((int)playerList[j].playerGamer.PlayerIndex == i)
                                                    {
                                                        p = j;
                                                    }
                                            }
                                            if (p != -1)
                                            {
                                                if (playerStates[p] == PlayerSelectionState.ControlSelect)
                                                {
                                                    if (GameSettings.playerTypes[p] == PlayerType.Hand)
                                                    {
                                                        GameSettings.playerTypes[p] = PlayerType.Harvey;
                                                    }
                                                    else
                                                    {
                                                        GameSettings.playerTypes[p] = PlayerType.Hand;
                                                    }
                                                    fInputTimer = 0;

                                                }

                                            }


                                        }
                                    }

                                }
                                if (GamePadManager.aButtonPressed((PlayerIndex)i) || GamePadManager.startButtonPressed((PlayerIndex)i))
                                {
                                    int iPlayerIndex = -1;
                                    for (int j = 0; j < playerList.Length; j++)
                                    {
                                        if (playerList[j] != null)
                                            if ((int)playerList[j].playerGamer.PlayerIndex == i)
                                            {
                                                iPlayerIndex = j;
                                            }
                                    }
                                    if (iPlayerIndex != -1)
                                    {
                                        switch (playerStates[iPlayerIndex])
                                        {
                                            default:
                                                break;
                                            case PlayerSelectionState.Join:
                                                break;
                                            case PlayerSelectionState.DeviceSelect:
                                                break;
                                            case PlayerSelectionState.ControlSelect:
                                                {
                                                    playerStates[iPlayerIndex] = PlayerSelectionState.Finished;
                                                    break;
                                                }
                                            case PlayerSelectionState.Finished:
                                                {
                                                    if ((int)playerList[iPlayerIndex].playerGamer.PlayerIndex != i)
                                                        break;

                                                    bool allReady = true;
                                                    int playerCounter = 0;
                                                    for (int j = 0; j < playerList.Length; j++)
                                                    {
                                                        if (playerList[j] != null)
                                                        {
                                                            playerCounter++;
                                                            if (playerStates[j] != PlayerSelectionState.Finished)
                                                            {
                                                                allReady = false;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                    if (allReady && playerCounter > 1)
                                                    {
                                                        if (!bShowCoopProfile)
                                                        {
                                                            // Check for amount of 1's and 2's
                                                            int iHandCount = 0;
                                                            int iHarveyCount = 0;
                                                            for (int j = 0; j < playerList.Length; j++)
                                                            {
                                                                if (playerList[j] != null)
                                                                {
                                                                    if (GameSettings.playerTypes[j] == PlayerType.Hand)
                                                                    {
                                                                        iHandCount++;
                                                                    }
                                                                    else
                                                                    {
                                                                        iHarveyCount++;
                                                                    }
                                                                }
                                                            }

                                                            string partyError = "";
                                                            if (iHandCount == 0)
                                                            {
                                                                partyError += Strings.ProfileWarning;
                                                            }
                                                            else if (iHandCount > 2)
                                                            {
                                                                partyError += Strings.ProfileWarning2;
                                                            }
                                                            if (iHarveyCount > 2)
                                                            {
                                                                partyError += Strings.ProfileWarning3;
                                                            }



                                                            if (partyError != "")
                                                            {
                                                                if (Guide.IsVisible)
                                                                    break;
                                                                Guide.BeginShowMessageBox(playerList[iPlayerIndex].playerGamer.PlayerIndex, "Error", partyError, new string[] { "Close" }, 0, Microsoft.Xna.Framework.GamerServices.MessageBoxIcon.Error,
                                                                    new AsyncCallback(hideMessageBox), null);

                                                                if (playerList[0] != null)
                                                                {
                                                                    playerStates[0] = PlayerSelectionState.ControlSelect;
                                                                }
                                                                if (playerList[1] != null)
                                                                {
                                                                    playerStates[1] = PlayerSelectionState.ControlSelect;
                                                                }
                                                                if (playerList[2] != null)
                                                                {
                                                                    playerStates[2] = PlayerSelectionState.ControlSelect;
                                                                }
                                                                if (playerList[3] != null)
                                                                {
                                                                    playerStates[3] = PlayerSelectionState.ControlSelect;
                                                                }

                                                                break;
                                                            }

                                                            iSelectedTeam = 0;
                                                            mTeamSelect.show();
                                                            menuState = ProfileMenuState.TeamName;
                                                            break;

                                                        }

                                                        PlayerController.clear();

                                                        for (int j = 0; j < playerList.Length; j++)
                                                        {
                                                            if (playerList[j] != null)
                                                            {
                                                                PlayerController.add(playerList[j]);
                                                            }
                                                        }

                                                        DrizzleGame.audioEngine.GetCategory("Default").SetVolume(1.75f * PlayerController.getPlayer(0).getAudioVolume());
                                                        Music.setMusicVolume(PlayerController.getPlayer(0).getMusicVolume());

                                                        DrizzleGame.soundBank.PlayCue("MenuSelect");
                                                        GameMenu.state = GameMenuState.ModeSelect;

                                                    }
                                                    break;
                                                }
                                        }

                                    }
                                    else
                                    {
                                        // Join the game if there is a slot available
                                        // Find the signed in profile
                                        int iGamerIndex = -1;
                                        for (int j = 0; j < Gamer.SignedInGamers.Count; j++)
                                        {
                                            if ((int)Gamer.SignedInGamers[j].PlayerIndex == i)
                                            {
                                                iGamerIndex = j;
                                                break;
                                            }
                                        }
                                        if (iGamerIndex == -1)
                                        {
                                            // No profile is signed in, so open up the signing in prompt
                                            if (!Guide.IsVisible)
                                            {
                                                Guide.ShowSignIn(1, false);
                                            }
                                        }
                                        else
                                        {
                                            bool otherPlayerChoosing = false;
                                            for (int j = 0; j < playerList.Length; j++)
                                            {
                                                if (playerList[j] != null && (int)playerList[j].playerGamer.PlayerIndex != i)
                                                {
                                                    if (playerStates[j] == PlayerSelectionState.DeviceSelect || !playerList[j].operationFinished())
                                                    {
                                                        otherPlayerChoosing = true;
                                                        break;
                                                    }
                                                }
                                            }

                                            if (!otherPlayerChoosing)
                                            {
                                                for (int j = 0; j < playerList.Length; j++)
                                                {
                                                    if (playerList[j] == null)
                                                    {
                                                        playerList[j] = new Player();
                                                        playerList[j].playerGamer = Gamer.SignedInGamers[iGamerIndex];
                                                        playerStates[j] = PlayerSelectionState.DeviceSelect;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                if (GamePadManager.bButtonPressed((PlayerIndex)i))
                                {
                                    if (bShowCoopProfile == true)
                                    {
                                        bShowCoopProfile = false;
                                    }
                                    else
                                    {
                                        // Check if the player exists
                                        // Look for the player in the Player management
                                        int iPlayerIndex = -1;
                                        bool allVacant = true;
                                        for (int j = 0; j < playerList.Length; j++)
                                        {
                                            if (playerList[j] != null)
                                            {
                                                allVacant = false;
                                                if ((int)playerList[j].playerGamer.PlayerIndex == i)
                                                {
                                                    iPlayerIndex = j;
                                                    break;
                                                }
                                            }
                                        }
                                        if (allVacant)
                                        {
                                            // Go see the mother
                                            DrizzleGame.soundBank.PlayCue("Back");
                                            GameMenu.state = GameMenuState.Title;
                                            return;
                                        }
                                        if (iPlayerIndex != -1)
                                        {
                                            if (playerStates[iPlayerIndex] == PlayerSelectionState.Finished)
                                            {
                                                // Player is 'ready' to fight, but they got cold feet
                                                playerStates[iPlayerIndex] = PlayerSelectionState.ControlSelect;
                                            }
                                            else
                                            {
                                                // 'Leave' the game
                                                // Clear the player slot
                                                playerList[iPlayerIndex] = null;
                                                playerStates[iPlayerIndex] = PlayerSelectionState.Join;
                                                validatePlayers();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    }
                case ProfileMenuState.TeamName:
                {
                    if (GamePadManager.getLeftStickX(playerList[0].playerGamer.PlayerIndex) > 0.4f)
                    {
                        if (fInputTimer >= 0.25f)
                        {
                            fInputTimer = 0.0f;
                            iSelectedTeam++;
                            if (iSelectedTeam >= playerList[0].getTeamCount())
                            {
                                iSelectedTeam = 0;
                            }
                        }
                    }
                    if (GamePadManager.getLeftStickX(playerList[0].playerGamer.PlayerIndex) < -0.4f)
                    {
                         if (fInputTimer >= 0.25f)
                         {
                             fInputTimer = 0.0f;
                             iSelectedTeam--;
                             if (iSelectedTeam < 0)
                             {
                                 iSelectedTeam = playerList[0].getTeamCount() - 1;
                             }
                         }
                    }

                    if (GamePadManager.yButtonPressed(playerList[0].playerGamer.PlayerIndex))
                    {
                        if (!Guide.IsVisible)
                        Guide.BeginShowKeyboardInput(playerList[0].playerGamer.PlayerIndex, Strings.ProfileTeamTitle, Strings.ProfileTeamDesc, "", new AsyncCallback(keyboardResult), null);
                    }

                    if (GamePadManager.xButtonPressed(playerList[0].playerGamer.PlayerIndex))
                    {
                        if(playerList[0].getTeamCount() > 0)
                        {
                            playerList[0].deleteTeam(iSelectedTeam);
                            iSelectedTeam = 0;
                        }
                    }

                    if (GamePadManager.aButtonPressed(playerList[0].playerGamer.PlayerIndex))
                    {
                        if (playerList[0].getTeamCount() > 0)
                        {
                            mTeamSelect.hide();
                            playerList[0].setSelectedTeam(iSelectedTeam);
                            menuState = ProfileMenuState.Details;
                            bShowCoopProfile = true;
                        }
                    }
                    if (GamePadManager.bButtonPressed(playerList[0].playerGamer.PlayerIndex))
                    {
                        mTeamSelect.hide();
                        menuState = ProfileMenuState.Selection;
                        break;
                    }
                break;
                }
            }
        #endif
        }

        /// <summary>
        /// Updates the Profile Selection screen
        /// </summary>
        public void update(GameTime time)
        {
            Sky.update((float)time.ElapsedGameTime.TotalSeconds, 1.0f);

            fInputTimer += (float)(time.ElapsedGameTime.TotalSeconds);

            validatePlayers();

            switch (menuState)
            {
                default:
                    break;
                case ProfileMenuState.Selection:
                case ProfileMenuState.Details:
                    {
                        if (GameMenu.bSinglePlayer)
                        {
                            profileDetails.update((float)time.ElapsedGameTime.TotalSeconds, playerList);
                        }
                        else
                        {
                            if (bShowCoopProfile)
                            {
                                profileDetails.update((float)time.ElapsedGameTime.TotalSeconds, playerList);
                            }
                        }
                        if (!bCoopMode)
                        {
                            if (playerList.Length > 0)
                                if (playerStates[0] == PlayerSelectionState.DeviceSelect && !playerList[0].storageDeviceSelected() && !Guide.IsVisible && (asyncResult == null || asyncResult.IsCompleted))
                                {
                                    iPlayerSelecting = 0;
                                    asyncResult = Guide.BeginShowStorageDeviceSelector(new AsyncCallback(selectDevice), null);
                                }
                        }
                        else
                        {
                            if (playerList.Length > 0)
                            {
                                for (int i = 0; i < playerList.Length; i++)
                                {
                                    if (playerList[i] != null)
                                        if (!playerList[i].storageDeviceSelected() && playerStates[i] == PlayerSelectionState.DeviceSelect && !Guide.IsVisible && (asyncResult == null || asyncResult.IsCompleted))
                                        {
                                            iPlayerSelecting = i;
                                            asyncResult = Guide.BeginShowStorageDeviceSelector(new AsyncCallback(selectDevice), null);
                                        }
                                }
                            }
                        }
                        break;
                    }
                case ProfileMenuState.TeamName:
                {
                    if (playerList[0].getTeamCount() == 0)
                    {
                        mTeamSelect.setText(Strings.ProfileWarning4, Strings.ProfileDeleteClose, Strings.ProfileNewSelect);
                    }
                    else
                    {
                    mTeamSelect.setText(string.Format(Strings.ProfileWarning5, playerList[0].getTeamName(iSelectedTeam)), Strings.ProfileDeleteClose, Strings.ProfileNewSelect);
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Render our Single Player elements
        /// </summary>
        public void render()
        {
        #if XBOX360
            Sky.render();
            sBackground.render(DrizzleGame.spriteBatch);
            sTitle.render(DrizzleGame.spriteBatch);

            if (bCoopMode)
            {
                renderCoOp();
            }
            else
            {
                renderSinglePlayer();
            }
            mbConfirmNew.render();

            if (startToPlay)
            {
                if (Guide.IsTrialMode)
                {
                    sBuyNowLabel.renderFull(DrizzleGame.spriteBatch);
                }
            }
            #endif
        }

        /// <summary>
        /// Renders our single player menus and logic
        /// </summary>
        public void renderSinglePlayer()
        {
        #if XBOX360
            ExString.render(DrizzleGame.spriteBatch, DrizzleGame.sFont, Color.SkyBlue, new Vector2(GameHelper.getScreenWidth() / 2, GameHelper.MarginTop + 4), StringAlignment.Center, true, Strings.SinglePlayer);

            if (playerList.Length > 0 && playerStates[0] == PlayerSelectionState.Finished)
            {
                // Render Profile Details
                profileDetails.render();

                sLeftLabel.renderFull(DrizzleGame.spriteBatch);
                sRightLabel.renderFull(DrizzleGame.spriteBatch);

            }
            else
            {
                ExString sPressAToPlay = new ExString();
                sPressAToPlay.initialise(DrizzleGame.sLargeFont, Color.White);
                sPressAToPlay.setAlignment(StringAlignment.Middle);
                sPressAToPlay.setPosition(GameHelper.getScreenWidth() / 2, GameHelper.getScreenHeight() / 2);
                sPressAToPlay.setText(Strings.PressAToPlay);
                sPressAToPlay.renderFull(DrizzleGame.spriteBatch);
            }
            #endif
        }

        /// <summary>
        /// Renders our Cooperative logic and code
        /// </summary>
        public void renderCoOp()
        {
        #if XBOX360
            ExString.render(DrizzleGame.spriteBatch, DrizzleGame.sFont, Color.SkyBlue, new Vector2(GameHelper.getScreenWidth() / 2, GameHelper.MarginTop + 4), StringAlignment.Center, true, Strings.CoOperative);

            switch (menuState)
            {
                default:
                    break;
                case ProfileMenuState.Selection:
                case ProfileMenuState.Details:
                    {
                        if (!bShowCoopProfile)
                        {
                            renderPlayerPanels();
                        }
                        else
                        {
                            profileDetails.render();

                            sLeftLabel.renderFull(DrizzleGame.spriteBatch);
                            sRightLabel.renderFull(DrizzleGame.spriteBatch);
                        }

                        break;
                    }
                case ProfileMenuState.TeamName:
                {
                    mTeamSelect.render();
                    break;
                }
            }
            #endif
        }

        private void keyboardResult(IAsyncResult result)
        {
        #if XBOX360
            string resultString = Guide.EndShowKeyboardInput(result);
            if (resultString == null)
                return;

            if (!string.IsNullOrEmpty(resultString.Trim()))
            {
                playerList[0].createTeam(resultString);
                playerList[0].saveProfile();
                iSelectedTeam = playerList[0].getTeamCount() - 1;
            }
                #endif
        }

        private void selectDevice(IAsyncResult result)
        {
        #if XBOX360
            if (result != null)
            {
                playerList[iPlayerSelecting].setStorageDevice(Guide.EndShowStorageDeviceSelector(result));
            }
            asyncResult = null;
            if (playerList[iPlayerSelecting].storageDeviceSelected())
            {
                playerList[iPlayerSelecting].loadProfile();
                if (bCoopMode)
                {
                    playerStates[iPlayerSelecting] = PlayerSelectionState.ControlSelect;
                }
                else
                {
                    playerStates[iPlayerSelecting] = PlayerSelectionState.Finished;
                }
            }
            else
            {
                playerStates[iPlayerSelecting] = PlayerSelectionState.Finished;
            }
            #endif
        }

        private void hideMessageBox(IAsyncResult result)
        {
#if XBOX360
            Guide.EndShowMessageBox(result);
            #endif
        }

        public void validatePlayers()
        {
        #if XBOX360
            // Check if the players are still around
            for (int i = 0; i < playerList.Length; i++)
            {
                if (playerList[i] != null)
                {
                    if (playerList[i].playerGamer == null)
                    {
                        bShowCoopProfile = false;
                        mbConfirmNew.hide();
                        mTeamSelect.hide();
                        menuState = ProfileMenuState.Selection;
                        playerList[i] = null;
                        playerStates[i] = PlayerSelectionState.Join;
                    }
                    else
                    {
                        bool playerFound = false;
                        for (int j = 0; j < Gamer.SignedInGamers.Count; j++)
                        {
                            if (playerList[i].playerGamer.Gamertag == Gamer.SignedInGamers[j].Gamertag)
                            {
                                playerFound = true;
                                break;
                            }
                        }
                        if (!playerFound)
                        {
                            bShowCoopProfile = false;
                            mbConfirmNew.hide();
                            mTeamSelect.hide();
                            menuState = ProfileMenuState.Selection;
                            playerList[i] = null;
                            playerStates[i] = PlayerSelectionState.Join;
                        }
                    }
                }
            }
            // Move each player index up one if the one before it is gone
            bool movingForward = true;
            // Keep getting moved forward until nothing needs the walking anymore
            while (movingForward)
            {
                movingForward = false;
                for (int i = 1; i < playerList.Length; i++)
                {
                    if (playerList[i] != null && playerList[i - 1] == null)
                    {
                        playerList[i - 1] = playerList[i];
                        playerStates[i - 1] = playerStates[i];
                        playerList[i] = null;
                        playerStates[i] = PlayerSelectionState.Join;
                        movingForward = true;
                    }
                }
            }
            #endif
        }

        public void renderPlayerPanels()
        {
            float panelWidth = playerPanels[0].getWidth();
            float x = GameHelper.getScreenWidth() / 2 - (2.0f * panelWidth);
            for (int i = 0; i < playerPanels.Length; i++)
            {
                bool isAvailable = false;
                playerPanels[i].setPosition(x + (i * panelWidth), GameHelper.getScreenHeight() / 2 - playerPanels[i].getHeight() / 2 + 40);

                if (GamePadManager.connectedCount() - 1 >= i)
                {
                    playerPanels[i].setColour(Color.White);
                    isAvailable = true;
                }
                else
                {
                    playerPanels[i].setColour(new Color(new Vector4(1.0f, 1.0f, 1.0f, 0.5f)));
                    isAvailable = false;
                }

                playerPanels[i].render(DrizzleGame.spriteBatch);

                if (playerList[i] != null)
                {
                    ExString.render(DrizzleGame.spriteBatch, DrizzleGame.sFont, Color.SkyBlue, playerPanels[i].getPosition() + new Vector2(playerPanels[i].getWidth() / 2, 40), StringAlignment.Center, true, playerList[i].playerGamer.Gamertag);
                    if (GameSettings.playerTypes[i] == PlayerType.Hand)
                    {
                        sHand.setPosition(playerPanels[i].getPosition().X + playerPanels[i].getWidth() / 2, playerPanels[i].getPosition().Y + 80);
                        sHand.render(DrizzleGame.spriteBatch);
                    }
                    else
                    {
                        sHarvey.setPosition(playerPanels[i].getPosition().X + playerPanels[i].getWidth() / 2, playerPanels[i].getPosition().Y + 80);
                        sHarvey.render(DrizzleGame.spriteBatch);
                    }

                    if (playerStates[i] == PlayerSelectionState.ControlSelect)
                    {
                        ExString.render(DrizzleGame.spriteBatch, DrizzleGame.sFont, Color.SkyBlue, playerPanels[i].getPosition() + new Vector2(playerPanels[i].getWidth() / 2, 240), StringAlignment.Center, true, "< " + GameSettings.playerTypes[i].ToString() + " >");
                    }
                    else
                    {
                        ExString.render(DrizzleGame.spriteBatch, DrizzleGame.sFont, Color.SkyBlue, playerPanels[i].getPosition() + new Vector2(playerPanels[i].getWidth() / 2, 240), StringAlignment.Center, true, GameSettings.playerTypes[i].ToString());
                    }

                    if (playerStates[i] == PlayerSelectionState.Finished)
                    {
                        ExString.render(DrizzleGame.spriteBatch, DrizzleGame.sFont, Color.SkyBlue, playerPanels[i].getPosition() + new Vector2(playerPanels[i].getWidth() / 2, 280), StringAlignment.Center, true, Strings.Ready);
                    }

                    // Draw ok or cancel
                    ExString sOk = new ExString();
                    sOk.initialise(DrizzleGame.sFont, Color.White);
                    if (playerStates[i] == PlayerSelectionState.Finished)
                    {
                        bool allReady = true;
                        int playerCounter = 0;
                        for (int j = 0; j < playerList.Length; j++)
                        {
                            if (playerList[j] != null)
                            {
                                playerCounter++;
                                if (playerStates[j] != PlayerSelectionState.Finished)
                                {
                                    allReady = false;
                                    break;
                                }
                            }
                        }
                            if (allReady && playerCounter > 1)
                            {
                                sOk.setText(Strings.APlayBCancel);
                            }
                            else
                            {
                                sOk.setText(Strings.BCancel);
                            }
                    }
                    else
                    {
                        sOk.setText(Strings.AConfirmBLeave);
                    }
                    sOk.setAlignment(StringAlignment.Center);
                    sOk.setPosition(playerPanels[i].getPosition().X + playerPanels[i].getWidth() / 2, playerPanels[i].getPosition().Y + (playerPanels[i].getHeight() - (sOk.getHeight() + 30.0f)));
                    sOk.renderFull(DrizzleGame.spriteBatch);


                    playerPads[i].setPosition(playerPanels[i].getPosition() + new Vector2((playerPanels[0].getWidth() / 2) - (playerPads[0].getWidth() / 2f), 10));
                    playerPads[i].setActivePad((int)playerList[i].playerGamer.PlayerIndex);
                    playerPads[i].setScale(1f / 4f);
                    playerPads[i].render();
                }
                else
                {
                    if (isAvailable)
                    {
                        // Display joining prompt
                        ExString sCoOpJoin = new ExString();
                        sCoOpJoin.initialise(DrizzleGame.sFont, Color.SkyBlue);
                        sCoOpJoin.setText(Strings.PressAToJoin);
                        sCoOpJoin.setAlignment(StringAlignment.Center);
                        sCoOpJoin.setPosition(playerPanels[i].getPosition().X + playerPanels[i].getWidth() / 2, playerPanels[i].getPosition().Y + playerPanels[i].getHeight() / 2);
                        sCoOpJoin.renderFull(DrizzleGame.spriteBatch);
                    }
                    else
                    {
                        // Display unable to join prompt
                        ExString.render(DrizzleGame.spriteBatch, DrizzleGame.sFont, Color.White, new Vector2(playerPanels[i].getPosition().X + playerPanels[i].getWidth() / 2, playerPanels[i].getPosition().Y + playerPanels[i].getHeight() / 2), StringAlignment.Middle, true, Strings.ConnectController);
                    }
                }
            }
        }
    }
}
