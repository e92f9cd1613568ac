/*
 * Shows a centred profile panel for the first entry of a player array: a name, a completion
 * percentage, a total eco score, the last played level's icon and a row of robot icons. The
 * constructor only creates empty sprites and strings. initialise then loads textures and lays
 * everything out relative to the background, so it must run before update or render. Each update
 * stores the caller's player array and rebuilds the text from either the co-op data or the career
 * data, chosen by GameMenu.bSinglePlayer. render always draws the fixed parts and draws the player
 * parts only when the first entry is not null.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SynoRel;

////////////////////////
/// Drizzle_Xbox_360
/// MenuProfileDetails.cs
/// 
/// Displays the player details of the
/// selected gamer tag.
/// 
/// created: 10/11/2009
/// modified: 13/11/2009
/// </summary>

namespace Drizzle_Xbox_360
{
    public class MenuProfileDetails
    {
        //graphics
        private Sprite sBackground;
        private Sprite sLevelIcon;
        private Sprite sIconFrame;
        private Sprite sHarvey;
        private Sprite sShield;
        private Sprite sMedic;
        private Sprite sFlying;

        /// <summary>
        /// Whole percent, rebuilt on every update from the weighted level grades.
        /// </summary>
        private int iPercentComplete;                   //the amount of levels in the game complete

        //text
        private ExString sGamerTag;
        private ExString sGameComplete;
        private ExString sIconLabel;
        private ExString sTotalEco;
        private ExString sRobotLabel;

        private bool bEnterTeamName;                    //do we need to enter the team name?

        /// <summary>
        /// Starts as four null entries, so render before the first update draws only the parts that
        /// don't depend on a player. update replaces it with the caller's array itself, not a copy.
        /// </summary>
        private Player[] playerList = new Player[4];    //players whose details are shown

        /// <summary>
        /// Instantiate the types
        /// </summary>
        public MenuProfileDetails()
        {
            sBackground = new Sprite();
            sLevelIcon = new Sprite();
            sIconFrame = new Sprite();
            sHarvey = new Sprite();
            sShield = new Sprite();
            sMedic = new Sprite();
            sFlying = new Sprite();

            sGamerTag = new ExString();
            sGameComplete = new ExString();
            sIconLabel = new ExString();
            sTotalEco = new ExString();
            sRobotLabel = new ExString();
        }

        /// <summary>
        /// Initialise the sprites and text
        /// </summary>
        public void initialise()
        {
            sBackground.initialise(ContentLoader.getTexture("MenuProfileDetailBG"));
            sIconFrame.initialise(ContentLoader.getTexture("MenuProfileDetailIconBG"));
            sHarvey.initialise(ContentLoader.getTexture("MenuProfileDetailHarvey"));
            sShield.initialise(ContentLoader.getTexture("MenuProfileDetailShield"));
            sMedic.initialise(ContentLoader.getTexture("MenuProfileDetailMedic"));
            sFlying.initialise(ContentLoader.getTexture("MenuProfileDetailFlying"));

            // Centres the background on screen. Every other element below is placed from its
            // position, so this must come first.
            sBackground.setPosition(GameHelper.getScreenWidth() / 2 - sBackground.getWidth() / 2, GameHelper.getScreenHeight() / 2 - sBackground.getHeight() / 2);

            // The robot icons form one row that starts 65 px right of and 350 px below the
            // background's corner, each 80 px right of the previous one. For example, a background
            // at x 100 puts them at 165, 245, 325 and 405.
            sHarvey.setPosition(sBackground.getPosition().X + 65, sBackground.getPosition().Y + 350);
            sShield.setPosition(sHarvey.getPosition().X + 80, sHarvey.getPosition().Y);
            sMedic.setPosition(sShield.getPosition().X + 80, sShield.getPosition().Y);
            sFlying.setPosition(sMedic.getPosition().X + 80, sMedic.getPosition().Y);

            // A top-centre pivot lets the frame be placed directly at the screen's centre x, which
            // lines it up with the centred text.
            sIconFrame.setPivot(sIconFrame.getWidth() / 2, 0);
            sIconFrame.setPosition(GameHelper.getScreenWidth() / 2, sBackground.getPosition().Y + 90);

           
            sGamerTag.initialise(DrizzleGame.sFont, Color.SkyBlue);
            sGamerTag.setAlignment(StringAlignment.Center);
            sGameComplete.initialise(DrizzleGame.sFont, Color.SkyBlue);
            sGameComplete.setAlignment(StringAlignment.Center);

            sIconLabel.initialise(DrizzleGame.sFont, Color.SkyBlue);
            sIconLabel.setAlignment(StringAlignment.Center);
            sIconLabel.setScale(0.75f);
            sIconLabel.setText(Drizzle_Xbox_360.Localization.Strings.LastLevel);
            // Places the label 14 px above the frame's bottom edge, so it must follow the frame's
            // positioning.
            sIconLabel.setPosition(sIconFrame.getPosition().X, sIconFrame.getPosition().Y + (sIconFrame.getHeight() - 14));

            sTotalEco.initialise(DrizzleGame.sFont, Color.SkyBlue);
            sTotalEco.setAlignment(StringAlignment.Center);

            sRobotLabel.initialise(DrizzleGame.sFont, Color.SkyBlue);
            sRobotLabel.setAlignment(StringAlignment.Center);
            sRobotLabel.setText(Drizzle_Xbox_360.Localization.Strings.RobotsUnlocked);
            // Sits the robot heading one text height above the robot row, so sHarvey has to be
            // positioned first.
            sRobotLabel.setPosition(GameHelper.getScreenWidth() / 2, sHarvey.getPosition().Y - sRobotLabel.getHeight());      
        }

        /// <summary>
        /// Reset the level icon
        /// </summary>
        public void reset()
        {
            // Loads the "MenuStoryEnglandIcon" texture without setting pivot or position; the next
            // update with a non-null first player sets both.
            sLevelIcon.initialise(ContentLoader.getTexture("MenuStoryEnglandIcon"));
        }

        /// <summary>
        /// Specifies whether player needs to enter the team name.
        /// </summary>
        public void enterTeamName()
        {
            // The flag is raised only while the Guide overlay is not showing; if the Guide is
            // open, the call has no effect.
            if (!Guide.IsVisible)
            {
                bEnterTeamName = true;
            }
        }

        /// <summary>
        /// Update gamertag and level icon
        /// </summary>
        public void update(float time, Player[] players)
        {
            // Kept for render, which checks the same first entry.
            playerList = players;

            // Only index 0 is read. With a null first entry nothing is rebuilt, and the text from
            // the last update stays.
            if (playerList[0] != null)
            {
                //check to see if we've got a single or multiplayer profile
                if (!GameMenu.bSinglePlayer)
                {
                    // In co-op the heading is the selected team's name instead of a gamertag.
                    sGamerTag.setText(playerList[0].getTeamName(playerList[0].getSelectedTeam()));
                    sGamerTag.setPosition(GameHelper.getScreenWidth() / 2, sBackground.getPosition().Y + 12);

                    sTotalEco.setText(string.Format(Drizzle_Xbox_360.Localization.Strings.ProfileTotalEco, playerList[0].getCoopData().iTotalEcoScore.ToString()));
                    sTotalEco.setPosition(GameHelper.getScreenWidth() / 2, sBackground.getPosition().Y + 240);

                    // A last played level of -1 means none, and the icon is then replaced by a
                    // fresh sprite with no texture. Otherwise the texture name is built from the
                    // LevelName enum's name, as "MenuStory" + name + "Icon".
                    if (playerList[0].getCoopData().iLastPlayedLevel != -1)
                        sLevelIcon.initialise(ContentLoader.getTexture("MenuStory" + ((LevelName)playerList[0].getCoopData().iLastPlayedLevel) + "Icon"));
                    else
                        sLevelIcon = new Sprite();
                    // The centre pivot is set after the texture may have changed, so it uses the
                    // current icon's size. The icon's centre lands 45% of the way down the frame.
                    sLevelIcon.setPivot(sLevelIcon.getWidth() / 2, sLevelIcon.getHeight() / 2);
                    sLevelIcon.setPosition(sIconFrame.getPosition().X, sIconFrame.getPosition().Y + sIconFrame.getHeight() * 0.45f);

                    // Grades are weighted A 1, B 0.8, C 0.5, D 0.2 and F 0.1; any other string
                    // adds nothing.
                    float comp = 0; //counter for the levels complete
                    // Index 0 is skipped, and the divisor below is Length - 1 to match.
                    for (int a = 1; a < playerList[0].getCoopData().sLevelGrades.Length; a++)
                    {
                        switch (playerList[0].getCoopData().sLevelGrades[a])
                        {
                            
                            case "A":
                                comp += 1;
                                break;
                            case "B":
                                comp += 0.8f;
                                break;
                            case "C":
                                comp += 0.5f;
                                break;
                            case "D":
                                comp += 0.2f;
                                break;
                            case "F":
                                comp += 0.1f;
                                break;
                        }
                    }

                    // Example: grades "A", "A", "C" and one ungraded entry at indices 1 to 4 give
                    // 2.5 / 4 = 0.625. Times 100 that is 62.5, and the int cast truncates it to
                    // 62.
                    iPercentComplete = (int)((comp / (playerList[0].getCoopData().sLevelGrades.Length - 1)) * 100);

                    sGameComplete.setText(string.Format(Drizzle_Xbox_360.Localization.Strings.ProfileComplete, iPercentComplete.ToString()));
                    // Placed one text height under the name, so it depends on the name's position
                    // set above.
                    sGameComplete.setPosition(sGamerTag.getPosition().X, sGamerTag.getPosition().Y + sGamerTag.getHeight());
                }

                else
                {
                    // Single player shows the gamertag from the player's gamer object.
                    sGamerTag.setText(playerList[0].playerGamer.Gamertag);
                    sGamerTag.setPosition(GameHelper.getScreenWidth() / 2, sBackground.getPosition().Y + 12);

                    // Same icon rule as the co-op branch, using career data instead.
                    if (playerList[0].getCareerData().iLastPlayedLevel != -1)
                        sLevelIcon.initialise(ContentLoader.getTexture("MenuStory" + ((LevelName)playerList[0].getCareerData().iLastPlayedLevel) + "Icon"));
                    else
                        sLevelIcon = new Sprite();
                    sLevelIcon.setPivot(sLevelIcon.getWidth() / 2, sLevelIcon.getHeight() / 2);
                    sLevelIcon.setPosition(sIconFrame.getPosition().X, sIconFrame.getPosition().Y + sIconFrame.getHeight() * 0.45f);

                    sTotalEco.setText(string.Format(Drizzle_Xbox_360.Localization.Strings.ProfileTotalEco, playerList[0].getCareerData().iTotalEcoScore.ToString()));
                    sTotalEco.setPosition(GameHelper.getScreenWidth() / 2, sBackground.getPosition().Y + 240);

                    // Same grade weighting as the co-op branch, applied to the career grades.
                    float comp = 0; //counter for the levels complete
                    for (int a = 1; a < playerList[0].getCareerData().sLevelGrades.Length; a++)
                    {
                        switch (playerList[0].getCareerData().sLevelGrades[a])
                        {
                            case "A":
                                comp += 1;
                                break;
                            case "B":
                                comp += 0.8f;
                                break;
                            case "C":
                                comp += 0.5f;
                                break;
                            case "D":
                                comp += 0.2f;
                                break;
                            case "F":
                                comp += 0.1f;
                                break;
                        }
                    }

                    // Same formula as co-op; if every graded entry is "A" the result is exactly
                    // 100.
                    iPercentComplete = (int)((comp / (playerList[0].getCareerData().sLevelGrades.Length - 1)) * 100);

                    sGameComplete.setText(string.Format(Drizzle_Xbox_360.Localization.Strings.ProfileComplete, iPercentComplete.ToString()));
                    sGameComplete.setPosition(sGamerTag.getPosition().X, sGamerTag.getPosition().Y + sGamerTag.getHeight());
                }
              }
          }


        /// <summary>
        /// Draw all detail items
        /// </summary>
        public void render()
        {
            // The fixed parts are drawn first and in this order, so the level icon appears on top
            // of the frame and the background.
            sBackground.render(DrizzleGame.spriteBatch);
            sIconFrame.render(DrizzleGame.spriteBatch);
            sLevelIcon.render(DrizzleGame.spriteBatch);
            sIconLabel.renderFull(DrizzleGame.spriteBatch);
            sRobotLabel.renderFull(DrizzleGame.spriteBatch);
            // Harvey is drawn in every case; the other three robots appear only when unlocked.
            sHarvey.render(DrizzleGame.spriteBatch);

            // Same null check as update, so text built for an earlier player is hidden once the
            // first entry becomes null.
            if (playerList[0] != null)
            {
                sGamerTag.renderFull(DrizzleGame.spriteBatch);
                sTotalEco.renderFull(DrizzleGame.spriteBatch);
                sGameComplete.renderFull(DrizzleGame.spriteBatch);

                // Reads the career flags in single player and the co-op flags otherwise, matching
                // the data update used.
                if (GameMenu.bSinglePlayer)
                {
                    if (playerList[0].getCareerData().bUnlockedTech)
                    {
                        sShield.render(DrizzleGame.spriteBatch);
                    }
                    if (playerList[0].getCareerData().bUnlockedMedic)
                    {
                        sMedic.render(DrizzleGame.spriteBatch);
                    }
                    if (playerList[0].getCareerData().bUnlockedFlying)
                    {
                        sFlying.render(DrizzleGame.spriteBatch);
                    }
                }

                else
                {
                    if (playerList[0].getCoopData().bUnlockedTech)
                    {
                        sShield.render(DrizzleGame.spriteBatch);
                    }
                    if (playerList[0].getCoopData().bUnlockedMedic)
                    {
                        sMedic.render(DrizzleGame.spriteBatch);
                    }
                    if (playerList[0].getCoopData().bUnlockedFlying)
                    {
                        sFlying.render(DrizzleGame.spriteBatch);
                    }
                }
            }
        }

    }
}
