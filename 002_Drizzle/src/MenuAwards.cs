/*
 * Shows one player's awards as a grid of 22 icons, eight to a row, with a pointer on the selected
 * award and its name and description underneath. initialise loads every texture and builds the
 * name and description tables, which are indexed in GameAward order. Each frame, update rebuilds
 * the text and moves the pointer from iSelectedAward. checkInput moves that selection with
 * wrap-around, or goes back to mode select on B. render draws earned awards with their own picture
 * and every other award with the locked texture. The player shown is static, so it is set through
 * setPlayer before the menu is used and is the same for every instance.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SynoRel;
using Drizzle_Xbox_360.Localization;

namespace Drizzle_Xbox_360
{
    public class MenuAwards
    {
        // Player whose awards are shown
        static int iPlayer = 0;

        /// <summary>
        /// Every per-award table here holds this many entries and is read by casting the index to
        /// GameAward, so entry i belongs to award value i. The count must match the 22 names and
        /// descriptions built in initialise.
        /// </summary>
        const int iAwardCount = 22;
        /// <summary>
        /// With eight columns, the 22 awards fill rows 0 and 1 and six cells of row 2 (indices 16
        /// to 21).
        /// </summary>
        const int iColumns = 8;

        Sprite sBackground = new Sprite();
        Sprite sTerrain = new Sprite();
        Sprite sTitle = new Sprite();
        Sprite sIcon = new Sprite();
        Sprite sPointer = new Sprite();
        ExString sBackLabel = new ExString();
        ExString esName = new ExString();
        ExString esDescription = new ExString();

        /// <summary>
        /// Indexed by award number, like sNames and sDescriptions.
        /// </summary>
        Texture2D[] tAwards = new Texture2D[iAwardCount];
        Texture2D tLocked;
        string[] sNames, sDescriptions;

        int iSelectedAward = 0;
        float fInputTimer = 0;

        public static void setPlayer(int player)
        {
            iPlayer = player;
        }

        public void initialise()
        {
            sTerrain.initialise(ContentLoader.getTexture("MenuProfileBG"));

            sBackground.initialise(ContentLoader.getTexture("MenuAwardsBG"));
            sBackground.setPivot(sBackground.getWidth() / 2, sBackground.getHeight() / 2);
            sBackground.setPosition(GameHelper.getScreenWidth() / 2, GameHelper.getScreenHeight() / 2);

            sTitle.initialise(ContentLoader.getTexture("MenuProfileTitle"));
            sTitle.setPivot(sTitle.getWidth() / 2, 0);
            sTitle.setPosition(GameHelper.getScreenWidth() / 2, 0);

            tLocked = ContentLoader.getTexture("MenuAwardsLocked");

            sPointer.initialise(ContentLoader.getTexture("MenuAwardsPointer"));
            sPointer.setPivot(sPointer.getWidth() / 2, sPointer.getHeight() / 2);

            // Textures are named after the awards; FullSquad shares TwosMagic's, as in AchievementBox
            for (int i = 0; i < iAwardCount; i++)
            {
                // Adding an enum value to a string inserts the value's name, so each award loads
                // "Award" plus its name. The FullSquad entry loads the TwosMagic texture.
                tAwards[i] = ContentLoader.getTexture("Award" + ((GameAward)i == GameAward.FullSquad ? GameAward.TwosMagic : (GameAward)i));
            }

            // The order must follow GameAward, because update shows sNames[i] for award
            // (GameAward)i. The same holds for sDescriptions.
            sNames = new string[] { Strings.AwardFirstFull, Strings.AwardRainbow, Strings.AwardTwosMagic, Strings.AwardFiveAlive,
                Strings.AwardProPlayer, Strings.AwardAUp, Strings.AwardGradesMatter, Strings.AwardGradeTastic, Strings.AwardBronzeDrop,
                Strings.AwardSilverDrop, Strings.AwardGoldDrop, Strings.AwardNotADrop, Strings.AwardNooby, Strings.AwardRobo,
                Strings.AwardMaster, Strings.AwardNurturer, Strings.AwardGardener, Strings.AwardForester, Strings.AwardYoink,
                Strings.AwardStarPlayer, Strings.AwardFullSquad, Strings.AwardThereThere };

            sDescriptions = new string[] { Strings.AwardDesFirstFull, Strings.AwardDesRainbow, Strings.AwardDesTwosMagic, Strings.AwardDesFiveAlive,
                Strings.AwardDesProPlayer, Strings.AwardDesAUp, Strings.AwardDesGradesMatter, Strings.AwardDesGradeTastic, Strings.AwardDesBronzeDrop,
                Strings.AwardDesSilverDrop, Strings.AwardDesGoldDrop, Strings.AwardDesNotADrop, Strings.AwardDesNooby, Strings.AwardDesRobo,
                Strings.AwardDesMaster, Strings.AwardDesNurturer, Strings.AwardDesGardener, Strings.AwardDesForester, Strings.AwardDesYoink,
                Strings.AwardDesStarPlayer, Strings.AwardDesFullSquad, Strings.AwardDesThereThere };

            esName.initialise(DrizzleGame.sFont, Color.SkyBlue);
            esName.setAlignment(StringAlignment.Center);
            esName.setPosition(GameHelper.getScreenWidth() / 2, 490);

            esDescription.initialise(DrizzleGame.sFont, Color.White);
            esDescription.setAlignment(StringAlignment.Center);
            esDescription.setAutoScale(GameHelper.getScreenWidth() - GameHelper.MarginLeft * 2, 80);
            esDescription.setPosition(GameHelper.getScreenWidth() / 2, 540);

            sBackLabel.initialise(DrizzleGame.sLargeFont, Color.White);
            sBackLabel.setText(Strings.BBack);
            sBackLabel.setAlignment(StringAlignment.Left);
            sBackLabel.setScale(0.5f);
            // Places the back label its own height above MarginBottom, at the left margin.
            sBackLabel.setPosition(GameHelper.MarginLeft, GameHelper.MarginBottom - sBackLabel.getHeight());
        }

        public void reset()
        {
            // Only the selection goes back to the first award; fInputTimer keeps its value.
            iSelectedAward = 0;
        }

        // Centre of an award's cell in the grid
        Vector2 getCell(int award)
        {
            // The column is award % 8 and is offset from the screen centre by (column - 3.5) *
            // 110. The row is award / 8, spaced 110 apart from y 200. For example, award 10 is
            // column 2, row 1, so its cell is at x = centre - 165, y = 310. Columns 0 and 7 sit at
            // -385 and +385, so the grid is centred.
            return new Vector2(GameHelper.getScreenWidth() / 2 + (award % iColumns - (iColumns - 1) / 2f) * 110, 200 + (award / iColumns) * 110);
        }

        public void update(GameTime time)
        {
            // Counts the time since the last move. Stick movement needs 0.25 s of it, while d-pad
            // presses ignore it.
            fInputTimer += (float)time.ElapsedGameTime.TotalSeconds;

            Sky.update((float)time.ElapsedGameTime.TotalSeconds, 1);

            esName.setText(sNames[iSelectedAward]);
            // For an earned award, an "unlocked" line is added under the description.
            esDescription.setText(PlayerController.getPlayer(iPlayer).checkAward((GameAward)iSelectedAward) ? sDescriptions[iSelectedAward] + "\n" + Strings.AwardUnlocked : sDescriptions[iSelectedAward]);
            sPointer.setPosition(getCell(iSelectedAward));
        }

        public void checkInput()
        {
            // Only the pad of the player whose awards are shown drives this menu.
            PlayerIndex pad = PlayerController.getPlayer(iPlayer).playerGamer.PlayerIndex;
            int iMove = 0;

            // The state change does not return, so movement input is still read in this same call.
            if (GamePadManager.bButtonPressed(pad))
            {
                DrizzleGame.soundBank.PlayCue("Back");
                GameMenu.state = GameMenuState.ModeSelect;
            }

            // Later tests overwrite iMove. If several directions register in one frame, up wins,
            // then down, then left, then right. A held stick repeats at most once per 0.25 s.
            if (GamePadManager.dPadRightPressed(pad) || (GamePadManager.getLeftStickX(pad) > 0.4f && fInputTimer >= 0.25f))
                iMove = 1;
            if (GamePadManager.dPadLeftPressed(pad) || (GamePadManager.getLeftStickX(pad) < -0.4f && fInputTimer >= 0.25f))
                iMove = -1;
            if (GamePadManager.dPadDownPressed(pad) || (GamePadManager.getLeftStickY(pad) < -0.4f && fInputTimer >= 0.25f))
                iMove = iColumns;
            if (GamePadManager.dPadUpPressed(pad) || (GamePadManager.getLeftStickY(pad) > 0.4f && fInputTimer >= 0.25f))
                iMove = -iColumns;

            if (iMove != 0)
            {
                fInputTimer = 0;
                DrizzleGame.soundBank.PlayCue("Moving");
                // Adding iAwardCount keeps the sum non-negative before the modulo. From 2, up
                // gives (2 - 8 + 22) % 22 = 16. From 20, down gives 50 % 22 = 6. From 21, right
                // gives 0.
                iSelectedAward = (iSelectedAward + iMove + iAwardCount) % iAwardCount;
            }
        }

        public void render()
        {
            Player player = PlayerController.getPlayer(iPlayer);

            Sky.render();
            sTerrain.render(DrizzleGame.spriteBatch);
            sBackground.render(DrizzleGame.spriteBatch);
            sTitle.render(DrizzleGame.spriteBatch);
            ExString.render(DrizzleGame.spriteBatch, DrizzleGame.sFont, Color.SkyBlue, new Vector2(GameHelper.getScreenWidth() / 2, GameHelper.MarginTop + 4), StringAlignment.Center, true, Strings.Awards + " - " + player.playerGamer.Gamertag);

            // Earned awards show their picture, the rest are locked
            for (int i = 0; i < iAwardCount; i++)
            {
                // One Sprite is reused for every cell. It is re-initialised with the earned or
                // locked texture, re-centred and moved each time.
                sIcon.initialise(player.checkAward((GameAward)i) ? tAwards[i] : tLocked);
                sIcon.setPivot(sIcon.getWidth() / 2, sIcon.getHeight() / 2);
                sIcon.setPosition(getCell(i));
                sIcon.render(DrizzleGame.spriteBatch);
            }

            // The pointer is drawn after the icons so it sits on top of the selected one.
            sPointer.render(DrizzleGame.spriteBatch);
            esName.renderFull(DrizzleGame.spriteBatch);
            esDescription.renderFull(DrizzleGame.spriteBatch);
            sBackLabel.renderFull(DrizzleGame.spriteBatch);
        }
    }
}
