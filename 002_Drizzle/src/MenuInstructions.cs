/*
 * Runs the how-to-play screen in two modes. The door screen lets a player pick one of two guides
 * with up and down. The guide view steps through eight captioned images over three pages with left
 * and right. checkInput lets any connected player's pad change the shared indices, and changePage
 * then reloads the images and caption for the current page. update keeps the button highlights and
 * the highlight frame in step, and render draws whichever mode bShowHowToPlay selects. initialise
 * must run before everything else because it creates the buttons and image sprites.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SynoRel;
using Drizzle_Xbox_360.Localization;

namespace Drizzle_Xbox_360
{
    public class MenuInstructions
    {
        Sprite sBackground = new Sprite();
        Sprite sTitle = new Sprite();
        Sprite sSelection = new Sprite();

        /// <summary>
        /// Three slots reused by every page. changePage swaps their textures, so they only ever
        /// hold the current page.
        /// </summary>
        Sprite[] sImageList = new Sprite[3];
        ExString esDescription = new ExString();

        /// <summary>
        /// Caption index is page × 3 + image. Pages 0 and 1 use images 0 to 2, and page 2 uses only
        /// 0 and 1, giving indices 0 to 7.
        /// </summary>
        int iSelectedPage = 0;
        int iSelectedButton = 0;
        int iSelectedImage = 0;

        bool bHand = true;
        /// <summary>
        /// Cleared on every page change and set only on the first guide's last page.
        /// </summary>
        bool bShowEcoText = false;
        bool bShowHowToPlay = false;

        ExString sBackLabel = new ExString();
        ExString sContinueLabel = new ExString();

        /// <summary>
        /// One caption per image, filled from the chosen guide's localized strings when it is
        /// opened. The entries are empty strings until then.
        /// </summary>
        string[] sDecriptionList = new string[8];

        /// <summary>
        /// Seconds since the last accepted move. The stick only moves the selection once this
        /// reaches 0.25, so holding it steps about four times a second. D-pad presses skip the
        /// check but still reset the timer.
        /// </summary>
        float fInputTimer = 0.0f;

        GameButton[] btnOptions = new GameButton[2];

        public void initialise()
        {
            for (int i = 0; i < btnOptions.Length; i++)
            {
                btnOptions[i] = new GameButton();
                btnOptions[i].loadImages(ContentLoader.getTexture("MenuButton"), ContentLoader.getTexture("MenuButtonSelected"));
            }
            // Both buttons are centred horizontally. The first sits above the screen centre by its
            // height plus 10, and the second below it by the same amount. For example, 60-pixel
            // buttons on a 720-pixel screen get tops at 290 and 430.
            btnOptions[0].initialise(Strings.Hand, new Vector2((GameHelper.getScreenWidth() / 2) - (btnOptions[0].getSizeX() / 2), (GameHelper.getScreenHeight() / 2) - (btnOptions[0].getSizeY() + 10)), DrizzleGame.sFont, Color.SkyBlue);
            btnOptions[1].initialise(Strings.Harvey, new Vector2((GameHelper.getScreenWidth() / 2) - (btnOptions[1].getSizeX() / 2), (GameHelper.getScreenHeight() / 2) + (btnOptions[1].getSizeY() + 10)), DrizzleGame.sFont, Color.SkyBlue);

            sBackground.initialise(ContentLoader.getTexture("MenuHowToPlayDoors"));

            sTitle.initialise(ContentLoader.getTexture("MenuProfileTitle"));
            // Top-centre pivot hangs the title from the middle of the top edge.
            sTitle.setPivot(sTitle.getWidth() / 2, 0);
            sTitle.setPosition(GameHelper.getScreenWidth() / 2, 0);

            sSelection.initialise(ContentLoader.getTexture("MenuHowToPlayHighlight"));

            for (int i = 0; i < sImageList.Length; i++)
            {
                sImageList[i] = new Sprite();
            }

            esDescription = new ExString();
            esDescription.initialise(DrizzleGame.sFont, Color.SkyBlue);

            for (int i = 0; i < sDecriptionList.Length; i++)
            {
                sDecriptionList[i] = "";
            }

            sBackLabel.initialise(DrizzleGame.sLargeFont, Color.SkyBlue);
            sBackLabel.setText(Strings.BBack);
            sBackLabel.setScale(0.5f);
            sBackLabel.setAlignment(StringAlignment.Left);
            // Back is left-aligned at the left margin and Continue is right-aligned the same
            // distance in from the right edge. Both are raised by their own height above the
            // bottom margin.
            sBackLabel.setPosition(GameHelper.MarginLeft, GameHelper.MarginBottom - sBackLabel.getHeight());

            sContinueLabel.initialise(DrizzleGame.sLargeFont, Color.SkyBlue);
            sContinueLabel.setText(Strings.AContinue);
            sContinueLabel.setScale(0.5f);
            sContinueLabel.setAlignment(StringAlignment.Right);
            sContinueLabel.setPosition(GameHelper.getScreenWidth() - GameHelper.MarginLeft, GameHelper.MarginBottom - sContinueLabel.getHeight());
        }

        /// <summary>
        /// Returns to the door screen with the first button and first page of the first guide
        /// loaded. iSelectedImage keeps its last value and still feeds the caption index.
        /// </summary>
        public void reset()
        {
            bShowHowToPlay = false;
            bHand = true;
            iSelectedPage = 0;
            iSelectedButton = 0;
            changePage();
        }

        public void update(GameTime time)
        {
            fInputTimer += (float)time.ElapsedGameTime.TotalSeconds;

            // Calls select or deselect only when a button's state actually has to change.
            for (int i = 0; i < btnOptions.Length; i++)
            {
                if (iSelectedButton == i)
                {
                    if (!btnOptions[i].isSelected())
                    {
                        btnOptions[i].select();
                    }
                }
                else if (btnOptions[i].isSelected())
                {
                    btnOptions[i].deselect();
                }
            }

            // Moves the highlight frame onto the selected image.
            sSelection.setPosition(sImageList[iSelectedImage].getPosition());
        }

        /// <summary>
        /// Every branch places three textures at x 102, 477 and 852 on row 144 and centres the
        /// caption at y 390. Page 2's third slot shows the same closing image in both guides, and
        /// left and right never land on it.
        /// </summary>
        void changePage()
        {
            bShowEcoText = false;
            switch (iSelectedPage)
            {
                case 0:
                    if (bHand)
                    {
                        sImageList[0].initialise(ContentLoader.getTexture("MenuHowToPlayHand1"));
                        sImageList[0].setPosition(102, 144);

                        sImageList[1].initialise(ContentLoader.getTexture("MenuHowToPlayHand2"));
                        sImageList[1].setPosition(477, 144);

                        sImageList[2].initialise(ContentLoader.getTexture("MenuHowToPlayHand3"));
                        sImageList[2].setPosition(852, 144);

                        // Example: page 1, image 2 gives caption 1 × 3 + 2 = 5.
                        esDescription.setText(sDecriptionList[(iSelectedPage * 3) + iSelectedImage]);
                        
                        esDescription.setAlignment(StringAlignment.Center);
                        esDescription.setPosition(GameHelper.getScreenWidth() / 2, 390);
                    }
                    else
                    {
                        sImageList[0].initialise(ContentLoader.getTexture("MenuHowToPlayHarvey1"));
                        sImageList[0].setPosition(102, 144);

                        sImageList[1].initialise(ContentLoader.getTexture("MenuHowToPlayHarvey2"));
                        sImageList[1].setPosition(477, 144);

                        sImageList[2].initialise(ContentLoader.getTexture("MenuHowToPlayHarvey3"));
                        sImageList[2].setPosition(852, 144);

                        esDescription.setText(sDecriptionList[(iSelectedPage * 3) + iSelectedImage]);
                        
                        esDescription.setAlignment(StringAlignment.Center);
                        esDescription.setPosition(GameHelper.getScreenWidth() / 2, 390);
                    }
                    break;
                case 1:
                    if (bHand)
                    {
                        sImageList[0].initialise(ContentLoader.getTexture("MenuHowToPlayHand4"));
                        sImageList[0].setPosition(102, 144);

                        sImageList[1].initialise(ContentLoader.getTexture("MenuHowToPlayHand5"));
                        sImageList[1].setPosition(477, 144);

                        sImageList[2].initialise(ContentLoader.getTexture("MenuHowToPlayHand6"));
                        sImageList[2].setPosition(852, 144);

                        esDescription.setText(sDecriptionList[(iSelectedPage * 3) + iSelectedImage]);
                        
                        esDescription.setAlignment(StringAlignment.Center);
                        esDescription.setPosition(GameHelper.getScreenWidth() / 2, 390);
                    }
                    else
                    {
                        sImageList[0].initialise(ContentLoader.getTexture("MenuHowToPlayHarvey4"));
                        sImageList[0].setPosition(102, 144);

                        sImageList[1].initialise(ContentLoader.getTexture("MenuHowToPlayHarvey5"));
                        sImageList[1].setPosition(477, 144);

                        sImageList[2].initialise(ContentLoader.getTexture("MenuHowToPlayHarvey6"));
                        sImageList[2].setPosition(852, 144);

                        esDescription.setText(sDecriptionList[(iSelectedPage * 3) + iSelectedImage]);
                        
                        esDescription.setAlignment(StringAlignment.Center);
                        esDescription.setPosition(GameHelper.getScreenWidth() / 2, 390);
                    }
                    break;
                case 2:
                    if (bHand)
                    {
                        sImageList[0].initialise(ContentLoader.getTexture("MenuHowToPlayHand7"));
                        sImageList[0].setPosition(102, 144);

                        sImageList[1].initialise(ContentLoader.getTexture("MenuHowToPlayHand8"));
                        sImageList[1].setPosition(477, 144);

                        sImageList[2].initialise(ContentLoader.getTexture("MenuHowToPlayLast"));
                        sImageList[2].setPosition(852, 144);

                        esDescription.setText(sDecriptionList[(iSelectedPage * 3) + iSelectedImage]);

                        esDescription.setAlignment(StringAlignment.Center);
                        esDescription.setPosition(GameHelper.getScreenWidth() / 2, 390);

                        bShowEcoText = true;
                    }
                    else
                    {
                        sImageList[0].initialise(ContentLoader.getTexture("MenuHowToPlayHarvey7"));
                        sImageList[0].setPosition(102, 144);

                        sImageList[1].initialise(ContentLoader.getTexture("MenuHowToPlayHarvey8"));
                        sImageList[1].setPosition(477, 144);

                        sImageList[2].initialise(ContentLoader.getTexture("MenuHowToPlayLast"));
                        sImageList[2].setPosition(852, 144);

                        esDescription.setText(sDecriptionList[(iSelectedPage * 3) + iSelectedImage]);

                        esDescription.setAlignment(StringAlignment.Center);
                        esDescription.setPosition(GameHelper.getScreenWidth() / 2, 390);
                    }
                    break;
            }
        }

        /// <summary>
        /// Every registered player's pad is polled, so presses from two players in the same frame
        /// both take effect.
        /// </summary>
        public void checkInput()
        {
            for (int i = 0; i < PlayerController.getPlayerCount(); i++)
            {
                if (GamePadManager.isConnected(PlayerController.getPlayer(i).playerGamer.PlayerIndex))
                {
                    // B is handled before A. If both are pressed in one frame while a guide is
                    // open, the guide closes and then reopens at its first image.
                    if (GamePadManager.bButtonPressed(PlayerController.getPlayer(i).playerGamer.PlayerIndex))
                    {
                        // Inside a guide, B only returns to the door screen. On the door screen it
                        // leaves for mode select.
                        if (bShowHowToPlay)
                        {
                            bShowHowToPlay = false;
                            bShowEcoText = false;
                            sBackground.initialise(ContentLoader.getTexture("MenuHowToPlayDoors"));
                        }
                        else
                        {
                            DrizzleGame.soundBank.PlayCue("Back");
                            GameMenu.state = GameMenuState.ModeSelect;
                        }
                    }
                    if (GamePadManager.aButtonPressed(PlayerController.getPlayer(i).playerGamer.PlayerIndex))
                    {
                        // A acts only on the door screen and does nothing inside a guide.
                        if (!bShowHowToPlay)
                        {
                            sBackground.initialise(ContentLoader.getTexture("MenuHowToPlayBG"));
                            bShowHowToPlay = true;
                            switch (iSelectedButton)
                            {
                                case 0:
                                    DrizzleGame.soundBank.PlayCue("MenuSelect");
                                    bHand = true;

                                    // Captions are filled before changePage because it reads them
                                    // for the text.
                                    sDecriptionList[0] = Strings.HandDesc0;
                                    sDecriptionList[1] = Strings.HandDesc1;
                                    sDecriptionList[2] = Strings.HandDesc2;
                                    sDecriptionList[3] = Strings.HandDesc3;
                                    sDecriptionList[4] = Strings.HandDesc4;
                                    sDecriptionList[5] = Strings.HandDesc5;
                                    sDecriptionList[6] = Strings.HandDesc6;
                                    sDecriptionList[7] = Strings.HandDesc7;

                                    iSelectedPage = 0;
                                    iSelectedImage = 0;
                                    changePage();
                                    break;
                                case 1:
                                    DrizzleGame.soundBank.PlayCue("MenuSelect");
                                    bHand = false;

                                    sDecriptionList[0] = Strings.HarvyDesc0;
                                    sDecriptionList[1] = Strings.HarvyDesc1;
                                    sDecriptionList[2] = Strings.HarvyDesc2;
                                    sDecriptionList[3] = Strings.HarvyDesc3;
                                    sDecriptionList[4] = Strings.HarvyDesc4;
                                    sDecriptionList[5] = Strings.HarvyDesc5;
                                    sDecriptionList[6] = Strings.HarvyDesc6;
                                    sDecriptionList[7] = Strings.HarvyDesc7;

                                    iSelectedPage = 0;
                                    iSelectedImage = 0;
                                    changePage();
                                    break;
                            }
                        }
                    }
                    // Up and down only move between buttons on the door screen, wrapping at both
                    // ends.
                    if (GamePadManager.dPadDownPressed(PlayerController.getPlayer(i).playerGamer.PlayerIndex) || (GamePadManager.getLeftStickY(PlayerController.getPlayer(i).playerGamer.PlayerIndex) < -0.4f && fInputTimer >= 0.25f))
                    {
                        if (!bShowHowToPlay)
                        {
                            fInputTimer = 0.0f;
                            iSelectedButton++;
                            DrizzleGame.soundBank.PlayCue("Moving");
                            if (iSelectedButton > btnOptions.Length - 1)
                            {
                                iSelectedButton = 0;
                            }
                        }
                    }
                    if (GamePadManager.dPadUpPressed(PlayerController.getPlayer(i).playerGamer.PlayerIndex) || (GamePadManager.getLeftStickY(PlayerController.getPlayer(i).playerGamer.PlayerIndex) > 0.4f && fInputTimer >= 0.25f))
                    {
                        if (!bShowHowToPlay)
                        {
                            fInputTimer = 0.0f;
                            iSelectedButton--;
                            DrizzleGame.soundBank.PlayCue("Moving");
                            if (iSelectedButton < 0)
                            {
                                iSelectedButton = btnOptions.Length - 1;
                            }
                        }
                    }

                    // Right moves to the next image. Past a page's last selectable image it goes
                    // to image 0 of the next page.
                    if (GamePadManager.dPadRightPressed(PlayerController.getPlayer(i).playerGamer.PlayerIndex) || (GamePadManager.getLeftStickX(PlayerController.getPlayer(i).playerGamer.PlayerIndex) > 0.4f && fInputTimer >= 0.25f))
                    {
                        if (bShowHowToPlay)
                        {
                            fInputTimer = 0.0f;
                            iSelectedImage++;
                            DrizzleGame.soundBank.PlayCue("Moving");
                            if (iSelectedPage < 2)
                            {
                                if (iSelectedImage > 2)
                                {
                                    iSelectedImage = 0;
                                    iSelectedPage++;
                                    if (iSelectedPage > 2)
                                    {
                                        iSelectedPage = 0;
                                    }
                                }
                            }
                            else
                            {
                                // Page 2 has two selectable images, so image 1 wraps forward.
                                // Example: page 2, image 1 becomes page 0, image 0.
                                if (iSelectedImage > 1)
                                {
                                    iSelectedImage = 0;
                                    iSelectedPage++;
                                    if (iSelectedPage > 2)
                                    {
                                        iSelectedPage = 0;
                                    }
                                }
                            }
                            changePage();
                        }
                    }
                    if (GamePadManager.dPadLeftPressed(PlayerController.getPlayer(i).playerGamer.PlayerIndex) || (GamePadManager.getLeftStickX(PlayerController.getPlayer(i).playerGamer.PlayerIndex) < -0.4f && fInputTimer >= 0.25f))
                    {
                        if (bShowHowToPlay)
                        {
                            fInputTimer = 0.0f;
                            iSelectedImage--;
                            DrizzleGame.soundBank.PlayCue("Moving");
                            // Past image 0 it lands on image 2 of the previous page. From page 0
                            // it wraps to page 2, image 1, the eighth caption.
                            if (iSelectedImage < 0)
                            {
                                iSelectedImage = 2;
                                iSelectedPage--;
                                if (iSelectedPage < 0)
                                {
                                    iSelectedPage = 2;
                                    iSelectedImage = 1;
                                }
                            }
                            // Runs even within a page because the caption depends on
                            // iSelectedImage.
                            changePage();

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draw order sets layering: background, then mode content, then shared labels and title,
        /// with the eco note last so it sits on top.
        /// </summary>
        public void render()
        {
            sBackground.render(DrizzleGame.spriteBatch);
            if (bShowHowToPlay)
            {
                for (int i = 0; i < sImageList.Length; i++)
                {
                    sImageList[i].render(DrizzleGame.spriteBatch);
                }
                esDescription.renderFull(DrizzleGame.spriteBatch);
                sSelection.render(DrizzleGame.spriteBatch);
                // Shows the caption number from 1 to 8 as page × 3 + image + 1. Example: page 2,
                // image 1 shows 8.
                ExString.render(DrizzleGame.spriteBatch, DrizzleGame.sLargeFont, Color.SkyBlue, new Vector2(GameHelper.getScreenWidth() / 2, GameHelper.MarginBottom - 40), StringAlignment.Center, new Vector2(0.75f), true, string.Format(Strings.InstPages,((iSelectedPage * 3) + (iSelectedImage + 1)).ToString()));
            }
            else
            {
                sContinueLabel.renderFull(DrizzleGame.spriteBatch);
                for (int i = 0; i < btnOptions.Length; i++)
                {
                    btnOptions[i].render(DrizzleGame.spriteBatch);
                }
            }

            sBackLabel.renderFull(DrizzleGame.spriteBatch);
            sTitle.render(DrizzleGame.spriteBatch);
            ExString.render(DrizzleGame.spriteBatch, DrizzleGame.sFont, Color.SkyBlue, new Vector2(GameHelper.getScreenWidth() / 2, GameHelper.MarginTop + 4), StringAlignment.Center, true, Strings.HowToPlay);
            if (bShowEcoText)
            {
                // Placed relative to the middle image, 80 right and 100 down.
                ExString.render(DrizzleGame.spriteBatch, DrizzleGame.sFont, Color.Lime, sImageList[1].getPosition() + new Vector2(80,100), StringAlignment.Left, Strings.EcoPoints);
            }
        }
    }
}
