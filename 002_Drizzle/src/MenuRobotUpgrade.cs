/*
 * Runs a shop screen where eco points buy levels in three stats (speed, water and health) for the
 * robot labelled Harvey, and unlock three more robots. checkInput, update and render share the
 * cursor row, the timers and the pending stat counters held in fields. render also sets whether
 * each unlock button is shown, and checkInput reads that to skip rows that can no longer be
 * bought. A stat purchase takes points at once but is held as a pending level until Start adds it
 * to the saved stats; a robot unlock is written straight into the save data. Single player uses
 * career data and co-op uses co-op data, both always from player 0.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

using SynoRel;

namespace Drizzle_Xbox_360
{
	/// <summary>
	/// iSelectedOption is a six-row cursor over the screen. Rows 0 to 2 are speed, water and
	/// health. Rows 3 to 5 are the unlock buttons buyButtons[0..2], for the robots labelled Barry,
	/// Aidy and Turby. A button index is therefore always the row minus 3.
	/// </summary>
	public class MenuRobotUpgrade
	{
		#region Attributes

		private Sprite	sTitle;
		private Sprite	sBackground;
		/// <summary>
		/// Anchor of the whole layout: the experience bar, the stat dots and all three robot rows
		/// take their positions from this sprite.
		/// </summary>
		private Sprite	sHarveyBG;
		private Sprite	sHarvey;
		private Sprite	sMinus;
		private Sprite	sPlus;
		/// <summary>
		/// One sprite for all fifteen stat dots. Each frame it is re-initialised with the filled,
		/// new or empty texture and moved before each draw.
		/// </summary>
		private Sprite	sDot;
		private Sprite	sExpBar;
		/// <summary>
		/// Drawn three times per frame, once for each robot row. Each row sits one texture height
		/// lower than the row before.
		/// </summary>
		private Sprite	sRobotBG;
		/// <summary>
		/// sShield, sMedic and sRoger start with a locked texture. They are switched to the
		/// unlocked one when the matching unlock flag is set, either in initialise or at the moment
		/// of purchase.
		/// </summary>
		private Sprite	sShield;
		private Sprite	sMedic;
		private Sprite	sRoger;
		private Sprite	sHippy;
		/// <summary>
		/// Its texture is swapped every frame in render, open while the speech bubble is visible
		/// and closed otherwise.
		/// </summary>
		private Sprite	sHippyMouth;

		/// <summary>
		/// Unlock buttons for the tech, medic and flying robots, in that order. Their visible state
		/// is set each frame by renderRobotUpgrade, and checkInput uses it to decide whether a
		/// robot row can take the cursor.
		/// </summary>
		private GameButton[] buyButtons = new GameButton[3];

		private ExString esTitle;
		/// <summary>
		/// Shared by every robot name and by Harvey's level line. Its text and position are set
		/// again before each draw.
		/// </summary>
		private ExString esRobotLabel;
		/// <summary>
		/// Shared by the three stat names. Position and colour are set again for each row.
		/// </summary>
		private ExString esStatLabel;
		/// <summary>
		/// Used for the eco points total and also, inside renderRobotUpgrade, for each unlock
		/// price. Its text and position must therefore be set again right before each draw.
		/// </summary>
		private ExString esEcoLabel;
		/// <summary>
		/// These two labels are created in initialise rather than in the constructor, so they stay
		/// null until initialise has run.
		/// </summary>
		private ExString sContinueLabel;
		private ExString sActionLabel;

		/// <summary>
		/// Stat levels bought on this screen but not yet added to the saved stats. Their eco cost
		/// has already been taken, and B refunds them one level at a time.
		/// </summary>
		private int iAdditionalHealth;
		private int iAdditionalSpeed;
		private int iAdditionalSkill;
		private int iSelectedOption;
		/// <summary>
		/// Time since the last cursor move. A stick move needs 0.25 or more; d-pad presses ignore
		/// it.
		/// </summary>
		private float fInputTimer;
		private float fUpdateTimer;
		private float fUpdateDelay = 0.05f;
		/// <summary>
		/// How long the current bubble message has been shown. It is set to 0 whenever a message is
		/// shown, and update hides the bubble once it reaches fMessageDisplayTime.
		/// </summary>
		private float fMessageTimer = 0;
		private float fMessageDisplayTime = 6;
		/// <summary>
		/// Flat unlock prices: medic 2000, tech 5500 and flying 4000 points. They are shown under
		/// each unlock button and subtracted from player 0's total when bought.
		/// </summary>
		private int iMedicCost = 2000;
		private int iTechCost = 5500;
		private int iFlyingCost = 4000;
		/// <summary>
		/// Speech bubble of the hippy sprite. It shows stat prices, robot descriptions and the
		/// not-enough-points warning.
		/// </summary>
		private MessageBox mbHippySpeech = new MessageBox();
		/// <summary>
		/// Music cue for this screen. update starts a fresh one whenever this is null or stopped,
		/// so the track repeats for as long as update is called.
		/// </summary>
		private Cue musicCue;

		#endregion 

		#region CreateInstance

		/// <summary>
		/// Only allocates the objects. Textures, fonts, text and positions are all assigned later
		/// in initialise.
		/// </summary>
		public MenuRobotUpgrade()
		{
			sTitle		= new Sprite();
			sBackground = new Sprite();
			sHarveyBG	= new Sprite();
			sHarvey		= new Sprite();
			sMinus		= new Sprite();
			sPlus		= new Sprite();
			sDot		= new Sprite();
			sExpBar		= new Sprite();
			sRobotBG	= new Sprite();
			sShield		= new Sprite();
			sMedic		= new Sprite();
			sRoger		= new Sprite();
			sHippy		= new Sprite();
			sHippyMouth	= new Sprite();

			for (int i = 0; i < buyButtons.Length; i++)
			{
				buyButtons[i] = new GameButton();
			}

			esTitle			= new ExString();
			esEcoLabel		= new ExString();
			esRobotLabel	= new ExString();
			esStatLabel		= new ExString();
		}

		#endregion

		#region Handling Methods

		/// <summary>
		/// Loads every texture and lays out the screen. Positions chain off each other. The Harvey
		/// panel sits 20 and 40 pixels inside the left and top margins. The experience bar is 180
		/// pixels right of it and bottom-aligned with it. The hippy sits at x 800 with its base on
		/// the screen bottom, and its mouth is offset (100, 151) from the hippy.
		/// </summary>
		public void initialise()
		{
			for (int i = 0; i < buyButtons.Length; i++)
			{
				buyButtons[i].loadImages(ContentLoader.getTexture("UpgradeButton"), ContentLoader.getTexture("UpgradeButtonPressed"));
			}

			sBackground.initialise(ContentLoader.getTexture("MenuUpgradeBG"));
			sTitle.initialise(ContentLoader.getTexture("MenuUpgradeTitle"));
			// With the pivot at half the texture width, placing it at half the screen width
			// centres the title.
			sTitle.setPivot(sTitle.getWidth() / 2, 0);
			sTitle.setPosition(GameHelper.getScreenWidth() / 2, 0);

			sHarvey.initialise(ContentLoader.getTexture("MenuUpgradeHarvey"));
			sHarveyBG.initialise(ContentLoader.getTexture("MenuUpgradeHarveyBG"));
			sExpBar.initialise(ContentLoader.getTexture("MenuUpgradeHarveyExpBar"));

			sHarveyBG.setPosition(GameHelper.MarginLeft + 20, GameHelper.MarginTop + 40);
			sExpBar.setPosition(sHarveyBG.getPosition().X + 180, sHarveyBG.getPosition().Y + (sHarveyBG.getHeight() - sExpBar.getHeight()));

			sRobotBG.initialise(ContentLoader.getTexture("MenuUpgradeRobotBG"));

			// Locked textures are loaded first. The checks below replace them for robots already
			// unlocked in the active save.
			sMedic.initialise(ContentLoader.getTexture("MenuUpgradeMedicLocked"));
			sShield.initialise(ContentLoader.getTexture("MenuUpgradeShieldLocked"));
			sRoger.initialise(ContentLoader.getTexture("MenuUpgradeRogerLocked"));

			sHippy.initialise(ContentLoader.getTexture("MenuUpgradeHippy"));
			sHippy.setPosition(800, GameHelper.getScreenHeight() - sHippy.getHeight());

			sHippyMouth.setPosition(sHippy.getPosition().X + 100, sHippy.getPosition().Y + 151);

			// The save data is chosen by mode, career in single player and co-op otherwise, and
			// always comes from player 0.
			if (GameMenu.bSinglePlayer)
			{
				if (PlayerController.getPlayer(0).getCareerData().bUnlockedTech)
				{
					sShield.initialise(ContentLoader.getTexture("MenuUpgradeShield"));
				}
				if (PlayerController.getPlayer(0).getCareerData().bUnlockedMedic)
				{
					sMedic.initialise(ContentLoader.getTexture("MenuUpgradeMedic"));
				}
				if (PlayerController.getPlayer(0).getCareerData().bUnlockedFlying)
				{
					sRoger.initialise(ContentLoader.getTexture("MenuUpgradeFlying"));
				}
			}
			else
			{
				if (PlayerController.getPlayer(0).getCoopData().bUnlockedTech)
				{
					sShield.initialise(ContentLoader.getTexture("MenuUpgradeShield"));
				}
				if (PlayerController.getPlayer(0).getCoopData().bUnlockedMedic)
				{
					sMedic.initialise(ContentLoader.getTexture("MenuUpgradeMedic"));
				}
				if (PlayerController.getPlayer(0).getCoopData().bUnlockedFlying)
				{
					sRoger.initialise(ContentLoader.getTexture("MenuUpgradeFlying"));
				}
			}

			esEcoLabel.initialise(DrizzleGame.sFont, Color.SkyBlue);
			esEcoLabel.setAlignment(StringAlignment.Center);

			esRobotLabel.initialise(DrizzleGame.sFont, Color.White);
			esStatLabel.initialise(DrizzleGame.sFont, Color.SkyBlue);

			esTitle.initialise(DrizzleGame.sFont, Color.SkyBlue);
			esTitle.setAlignment(StringAlignment.Center);
			esTitle.setPosition(GameHelper.getScreenWidth() / 2, GameHelper.MarginTop + 4);
			esTitle.setText(Localization.Strings.Upgrades);

			sActionLabel = new ExString();
			sActionLabel.initialise(DrizzleGame.sFont, Color.SkyBlue);
			sActionLabel.setAlignment(StringAlignment.Left);

			mbHippySpeech.initialise(ContentLoader.getTexture("MenuUpgradeHippySpeechBubble"));
			// The bubble sits 50 pixels left of and 120 pixels above the hippy's position.
			mbHippySpeech.setPosition(sHippy.getPosition().X - 50, sHippy.getPosition().Y - 120);

			sContinueLabel = new ExString();
			sContinueLabel.initialise(DrizzleGame.sLargeFont, Color.White);
			sContinueLabel.setText(Localization.Strings.StartReturnToMenu);
			sContinueLabel.setAlignment(StringAlignment.Right);
			sContinueLabel.setScale(0.5f);
			// Right-aligned at MarginLeft from the right screen edge, with its bottom at
			// MarginBottom. The height is read after setScale(0.5f) has been applied.
			sContinueLabel.setPosition(GameHelper.getScreenWidth() - GameHelper.MarginLeft, GameHelper.MarginBottom - sContinueLabel.getHeight());

		}

		/// <summary>
		/// Clears all pending stat levels, puts the cursor back on the speed row and resets
		/// ScoreController. Eco point totals are left as they are.
		/// </summary>
		public void reset()
		{
			iAdditionalHealth = 0;
			iAdditionalSkill = 0;
			iAdditionalSpeed = 0;
			iSelectedOption = 0;
			ScoreController.reset();
		}

		/// <summary>
		/// Handles one frame of pad input. The loop polls each player's pad in turn, and any of
		/// them can move the shared cursor and spend player 0's points. Start commits and leaves, A
		/// buys, B sells back a pending stat level, and up and down move the cursor. After each pad
		/// a final sweep keeps the cursor off hidden buttons. Prices always use the saved level
		/// read below plus the pending count.
		/// </summary>
		public void checkInput()
		{
			// Negative on stat rows, so none of the buttonSelected == n branches match while a
			// stat row is selected.
			int buttonSelected = iSelectedOption - 3;

			int harveyHealth;
			int harveySpeed;
			int harveySkill;

			// Saved levels are read once, before any pending levels are added, and every price
			// below is based on them.
			if (GameMenu.bSinglePlayer)
			{
				harveyHealth = PlayerController.getPlayer(0).getCareerData().harveyStats.iHealth;
				harveySpeed = PlayerController.getPlayer(0).getCareerData().harveyStats.iSpeed;
				harveySkill = PlayerController.getPlayer(0).getCareerData().harveyStats.iSkill;
			}
			else
			{
				harveyHealth = PlayerController.getPlayer(0).getCoopData().harveyStats.iHealth;
				harveySpeed = PlayerController.getPlayer(0).getCoopData().harveyStats.iSpeed;
				harveySkill = PlayerController.getPlayer(0).getCoopData().harveyStats.iSkill;
			}

			for (int i = 0; i < PlayerController.getPlayerCount(); i++)
			{
				// Start commits the session. Pending levels are added to player 0's stats, the
				// award is checked, all profiles are saved and the music is stopped. The state
				// then moves to Menu, with InGame recorded as the previous state.
				if (GamePadManager.startButtonPressed(PlayerController.getPlayer(i).playerGamer.PlayerIndex))
				{
					if (GameMenu.bSinglePlayer)
					{
						PlayerController.getPlayer(0).getCareerData().harveyStats.iSkill += iAdditionalSkill;
						PlayerController.getPlayer(0).getCareerData().harveyStats.iSpeed += iAdditionalSpeed;
						PlayerController.getPlayer(0).getCareerData().harveyStats.iHealth += iAdditionalHealth;

						// The award needs all three stats at the cap of 5 after the commit. It is
						// checked before giving so that it is not given a second time.
						if (PlayerController.getPlayer(0).getCareerData().harveyStats.iSkill == 5 && PlayerController.getPlayer(0).getCareerData().harveyStats.iHealth == 5 && PlayerController.getPlayer(0).getCareerData().harveyStats.iSpeed == 5)
						{
							if (!PlayerController.getPlayer(0).checkAward(GameAward.StarPlayer))
								PlayerController.getPlayer(0).giveAward(GameAward.StarPlayer);
						}
					}
					else
					{
						PlayerController.getPlayer(0).getCoopData().harveyStats.iSkill += iAdditionalSkill;
						PlayerController.getPlayer(0).getCoopData().harveyStats.iSpeed += iAdditionalSpeed;
						PlayerController.getPlayer(0).getCoopData().harveyStats.iHealth += iAdditionalHealth;

						if (PlayerController.getPlayer(0).getCoopData().harveyStats.iSkill == 5 && PlayerController.getPlayer(0).getCoopData().harveyStats.iHealth == 5 && PlayerController.getPlayer(0).getCoopData().harveyStats.iSpeed == 5)
						{
							// In co-op every player gets the award, not only player 0.
							for (int j = 0; j < PlayerController.getPlayerCount(); j++)
							{
								if (!PlayerController.getPlayer(j).checkAward(GameAward.StarPlayer))
									PlayerController.getPlayer(j).giveAward(GameAward.StarPlayer);
							}
						}
					}

					// Runs after the stats and awards are updated, so the saved profiles include
					// them.
					ProfileSave.saveAllProfiles();

					// Stops the track at once and drops the cue. If update runs again it starts a
					// new cue.
					musicCue.Stop(AudioStopOptions.Immediate);
					musicCue = null;

					StateManager.setCurrentState(GameState.Menu);
					StateManager.setPreviousState(GameState.InGame);
				}

				// On a stat row, A buys one level if the stat is below the cap and player 0 has
				// enough points. On a robot row it unlocks that robot.
				if (GamePadManager.aButtonPressed(PlayerController.getPlayer(i).playerGamer.PlayerIndex))
				{
					if (iSelectedOption == 0)
					{
						// The saved level plus pending must be below 5, so the most a stat can
						// reach is 5.
						if (harveySpeed + iAdditionalSpeed < 5)
						{
							// Speed starts at 600 and rises 400 per level. With a saved level of 2
							// and 1 pending, the price is 600 + 3*400 = 1800. Going from 0 to 5
							// costs 600+1000+1400+1800+2200 = 7000 in total.
							int cost = 600 + ((harveySpeed + iAdditionalSpeed) * 400);

							if (GameMenu.bSinglePlayer)
							{
								if (PlayerController.getPlayer(0).getCareerData().iTotalEcoScore >= cost)
								{
									// A purchase plays a sound, adds a pending level and takes the
									// points. ScoreController is given the negative price at a
									// point 180 pixels above the hippy's bottom edge.
									DrizzleGame.soundBank.PlayCue("Add Stats");
									iAdditionalSpeed++;
									PlayerController.getPlayer(0).getCareerData().iTotalEcoScore -= cost;
									ScoreController.addScore(new Vector2(sHippy.getPosition().X, sHippy.getPosition().Y + (sHippy.getHeight() - 180)), -cost, true);
									// The bubble text is refreshed with the next level's price,
									// but only if the bubble is already open. In the example above
									// the next price is 600 + 4*400 = 2200.
									if (mbHippySpeech.isVisible())
									{
										cost = 600 + ((harveySpeed + iAdditionalSpeed) * 400);
										mbHippySpeech.setText(String.Format(Localization.Strings.UpgradeSpeed, cost.ToString()), "", "");
									}
								}
							}
							else
							{
								// Same purchase as above, paid from player 0's co-op total.
								if (PlayerController.getPlayer(0).getCoopData().iTotalEcoScore >= cost)
								{
									DrizzleGame.soundBank.PlayCue("Add Stats");
									iAdditionalSpeed++;
									PlayerController.getPlayer(0).getCoopData().iTotalEcoScore -= cost;
									ScoreController.addScore(new Vector2(sHippy.getPosition().X, sHippy.getPosition().Y + (sHippy.getHeight() - 180)), -cost, true);
									if (mbHippySpeech.isVisible())
									{
										cost = 600 + ((harveySpeed + iAdditionalSpeed) * 400);
										mbHippySpeech.setText(String.Format(Localization.Strings.UpgradeSpeed, cost.ToString()), "", "");
									}
								}
							}
						}
					}
					if (iSelectedOption == 1)
					{
						if (harveySkill + iAdditionalSkill < 5)
						{
							// Water costs 800 + level*400, running from 800 at level 0 to 2400 at
							// level 4, or 8000 to go from 0 to 5.
							int cost = 800 + ((harveySkill + iAdditionalSkill) * 400);

							if (GameMenu.bSinglePlayer)
							{
								if (PlayerController.getPlayer(0).getCareerData().iTotalEcoScore >= cost)
								{
									DrizzleGame.soundBank.PlayCue("Add Stats");
									iAdditionalSkill++;
									PlayerController.getPlayer(0).getCareerData().iTotalEcoScore -= cost;
									ScoreController.addScore(new Vector2(sHippy.getPosition().X, sHippy.getPosition().Y + (sHippy.getHeight() - 180)), -cost, true);
									if (mbHippySpeech.isVisible())
									{
										cost = 800 + ((harveySkill + iAdditionalSkill) * 400);
										mbHippySpeech.setText(String.Format(Localization.Strings.UpgradeSkill, cost.ToString()), "", "");
									}
								}
							}
							else
							{
								if (PlayerController.getPlayer(0).getCoopData().iTotalEcoScore >= cost)
								{
									DrizzleGame.soundBank.PlayCue("Add Stats");
									iAdditionalSkill++;
									PlayerController.getPlayer(0).getCoopData().iTotalEcoScore -= cost;
									ScoreController.addScore(new Vector2(sHippy.getPosition().X, sHippy.getPosition().Y + (sHippy.getHeight() - 180)), -cost, true);
									if (mbHippySpeech.isVisible())
									{
										cost = 800 + ((harveySkill + iAdditionalSkill) * 400);
										mbHippySpeech.setText(String.Format(Localization.Strings.UpgradeSkill, cost.ToString()), "", "");
									}
								}
							}
						}
					}
					if (iSelectedOption == 2)
					{
						if (harveyHealth + iAdditionalHealth < 5)
						{
							// Health costs 400 + level*400, running from 400 to 2000, or 6000 to
							// go from 0 to 5.
							int cost = 400 + ((harveyHealth + iAdditionalHealth) * 400);

							if (GameMenu.bSinglePlayer)
							{
								if (PlayerController.getPlayer(0).getCareerData().iTotalEcoScore >= cost)
								{
									DrizzleGame.soundBank.PlayCue("Add Stats");
									iAdditionalHealth++;
									PlayerController.getPlayer(0).getCareerData().iTotalEcoScore -= cost;
									ScoreController.addScore(new Vector2(sHippy.getPosition().X, sHippy.getPosition().Y + (sHippy.getHeight() - 180)), -cost, true);
									if (mbHippySpeech.isVisible())
									{
										cost = 400 + ((harveyHealth + iAdditionalHealth) * 400);
										mbHippySpeech.setText(String.Format(Localization.Strings.UpgradeHealth, cost.ToString()), "", "");
									}
								}
							}
							else
							{
								if (PlayerController.getPlayer(0).getCoopData().iTotalEcoScore >= cost)
								{
									DrizzleGame.soundBank.PlayCue("Add Stats");
									iAdditionalHealth++;
									PlayerController.getPlayer(0).getCoopData().iTotalEcoScore -= cost;
									ScoreController.addScore(new Vector2(sHippy.getPosition().X, sHippy.getPosition().Y + (sHippy.getHeight() - 180)), -cost, true);
									if (mbHippySpeech.isVisible())
									{
										cost = 400 + ((harveyHealth + iAdditionalHealth) * 400);
										mbHippySpeech.setText(String.Format(Localization.Strings.UpgradeHealth, cost.ToString()), "", "");
									}
								}
							}
						}
					}

					// Row 3 unlocks the tech robot. It is guarded by its flag, so an unlocked
					// robot is never charged again.
					if (buttonSelected == 0)
					{

						if (GameMenu.bSinglePlayer)
						{
							if (!PlayerController.getPlayer(0).getCareerData().bUnlockedTech)
							{
								if (PlayerController.getPlayer(0).getCareerData().iTotalEcoScore >= iTechCost)
								{
									// On success the flag is saved and the portrait switched. The
									// button is hidden at once so the navigation below already
									// skips it, and the cursor moves on. If that next row is also
									// hidden, the sweep at the end of the loop moves the cursor
									// further.
									PlayerController.getPlayer(0).getCareerData().iTotalEcoScore -= iTechCost;
									PlayerController.getPlayer(0).getCareerData().bUnlockedTech = true;
									sShield.initialise(ContentLoader.getTexture("MenuUpgradeShield"));

									buyButtons[buttonSelected].hide();
									iSelectedOption++;
									ScoreController.addScore(new Vector2(sHippy.getPosition().X, sHippy.getPosition().Y + (sHippy.getHeight() - 180)), -iTechCost, true);
								}
								else
								{
									// With too few points, the warning is shown and the timer is
									// reset, so it stays up for the full display time.
									mbHippySpeech.setText(Localization.Strings.UpgradePointsWarning, "", "");
									mbHippySpeech.show();
									fMessageTimer = 0;
								}
							}
						}
						else 
						{
							if (!PlayerController.getPlayer(0).getCoopData().bUnlockedTech)
							{
								if (PlayerController.getPlayer(0).getCoopData().iTotalEcoScore >= iTechCost)
								{
									PlayerController.getPlayer(0).getCoopData().iTotalEcoScore -= iTechCost;
									PlayerController.getPlayer(0).getCoopData().bUnlockedTech = true;
									sShield.initialise(ContentLoader.getTexture("MenuUpgradeShield"));

									buyButtons[buttonSelected].hide();
									iSelectedOption++;
									ScoreController.addScore(new Vector2(sHippy.getPosition().X, sHippy.getPosition().Y + (sHippy.getHeight() - 180)), -iTechCost, true);
								}
								else
								{
									mbHippySpeech.setText(Localization.Strings.UpgradePointsWarning, "", "");
									mbHippySpeech.show();
									fMessageTimer = 0;
								}
							}
						}
					}

					// Row 4 unlocks the medic robot for iMedicCost, following the same steps as
					// row 3.
					if (buttonSelected == 1)
					{

						if (GameMenu.bSinglePlayer)
						{
							if (!PlayerController.getPlayer(0).getCareerData().bUnlockedMedic)
							{
								if (PlayerController.getPlayer(0).getCareerData().iTotalEcoScore >= iMedicCost)
								{
									PlayerController.getPlayer(0).getCareerData().iTotalEcoScore -= iMedicCost;
									PlayerController.getPlayer(0).getCareerData().bUnlockedMedic = true;
									sMedic.initialise(ContentLoader.getTexture("MenuUpgradeMedic"));

									buyButtons[buttonSelected].hide();
									iSelectedOption++;
									ScoreController.addScore(new Vector2(sHippy.getPosition().X, sHippy.getPosition().Y + (sHippy.getHeight() - 180)), -iMedicCost, true);
								}
								else
								{
									mbHippySpeech.setText(Localization.Strings.UpgradePointsWarning, "", "");
									mbHippySpeech.show();
									fMessageTimer = 0;
								}
							}
						}
						else
						{
							if (!PlayerController.getPlayer(0).getCoopData().bUnlockedMedic)
							{
								if (PlayerController.getPlayer(0).getCoopData().iTotalEcoScore >= iMedicCost)
								{
									PlayerController.getPlayer(0).getCoopData().iTotalEcoScore -= iMedicCost;
									PlayerController.getPlayer(0).getCoopData().bUnlockedMedic = true;
									sMedic.initialise(ContentLoader.getTexture("MenuUpgradeMedic"));

									buyButtons[buttonSelected].hide();
									iSelectedOption++;
									ScoreController.addScore(new Vector2(sHippy.getPosition().X, sHippy.getPosition().Y + (sHippy.getHeight() - 180)), -iMedicCost, true);
								}
								else
								{
									mbHippySpeech.setText(Localization.Strings.UpgradePointsWarning, "", "");
									mbHippySpeech.show();
									fMessageTimer = 0;
								}
							}
						}
					}

					// Row 5 unlocks the flying robot for iFlyingCost, following the same steps as
					// row 3.
					if (buttonSelected == 2)
					{

						if (GameMenu.bSinglePlayer)
						{
							if (!PlayerController.getPlayer(0).getCareerData().bUnlockedFlying)
							{
								if (PlayerController.getPlayer(0).getCareerData().iTotalEcoScore >= iFlyingCost)
								{
									PlayerController.getPlayer(0).getCareerData().iTotalEcoScore -= iFlyingCost;
									PlayerController.getPlayer(0).getCareerData().bUnlockedFlying = true;
									sRoger.initialise(ContentLoader.getTexture("MenuUpgradeFlying"));

									buyButtons[buttonSelected].hide();
									iSelectedOption++;
									ScoreController.addScore(new Vector2(sHippy.getPosition().X, sHippy.getPosition().Y + (sHippy.getHeight() - 180)), -iFlyingCost, true);
								}
								else
								{
									mbHippySpeech.setText(Localization.Strings.UpgradePointsWarning, "", "");
									mbHippySpeech.show();
									fMessageTimer = 0;
								}
							}
						}
						else
						{
							if (!PlayerController.getPlayer(0).getCoopData().bUnlockedFlying)
							{
								if (PlayerController.getPlayer(0).getCoopData().iTotalEcoScore >= iFlyingCost)
								{
									PlayerController.getPlayer(0).getCoopData().iTotalEcoScore -= iFlyingCost;
									PlayerController.getPlayer(0).getCoopData().bUnlockedFlying = true;
									sRoger.initialise(ContentLoader.getTexture("MenuUpgradeFlying"));

									buyButtons[buttonSelected].hide();
									iSelectedOption++;
									ScoreController.addScore(new Vector2(sHippy.getPosition().X, sHippy.getPosition().Y + (sHippy.getHeight() - 180)), -iFlyingCost, true);
								}
								else
								{
									mbHippySpeech.setText(Localization.Strings.UpgradePointsWarning, "", "");
									mbHippySpeech.show();
									fMessageTimer = 0;
								}
							}
						}
					}
				}

				// B sells back one pending level at the price it was bought for. Only pending
				// levels can be sold; saved levels cannot.
				if (GamePadManager.bButtonPressed(PlayerController.getPlayer(i).playerGamer.PlayerIndex))
				{
					if (iSelectedOption == 0)
					{
						if (iAdditionalSpeed > 0)
						{
							// Refunds the price of the last level bought. With a saved level of 2
							// and 2 pending, it refunds 600 + (2+1)*400 = 1800, the same amount
							// the matching A press charged.
							int cost = 600 + ((harveySpeed + (iAdditionalSpeed - 1)) * 400);

							if (GameMenu.bSinglePlayer)
							{
								DrizzleGame.soundBank.PlayCue("Add Stats");
								iAdditionalSpeed--;
								PlayerController.getPlayer(0).getCareerData().iTotalEcoScore += cost;
								ScoreController.addScore(new Vector2(sHippy.getPosition().X, sHippy.getPosition().Y + (sHippy.getHeight() - 180)), cost, true);
								if (mbHippySpeech.isVisible())
								{
									// After the decrement the bubble shows the price to buy that
									// level again. In the example, 600 + (2+1)*400 = 1800.
									cost = 600 + ((harveySpeed + iAdditionalSpeed) * 400);
									mbHippySpeech.setText(String.Format(Localization.Strings.UpgradeSpeed, cost.ToString()), "", "");
								}
							}
							else
							{
								DrizzleGame.soundBank.PlayCue("Add Stats");
								iAdditionalSpeed--;
								PlayerController.getPlayer(0).getCoopData().iTotalEcoScore += cost;
								ScoreController.addScore(new Vector2(sHippy.getPosition().X, sHippy.getPosition().Y + (sHippy.getHeight() - 180)), cost, true);
								if (mbHippySpeech.isVisible())
								{
									cost = 600 + ((harveySpeed + iAdditionalSpeed) * 400);
									mbHippySpeech.setText(String.Format(Localization.Strings.UpgradeSpeed, cost.ToString()), "", "");
								}
							}
						}
					}
					if (iSelectedOption == 1)
					{
						if (iAdditionalSkill > 0)
						{
							// Water refund: with a saved level of 1 and 1 pending, it returns 800
							// + 1*400 = 1200.
							int cost = 800 + ((harveySkill + (iAdditionalSkill - 1)) * 400);

							if (GameMenu.bSinglePlayer)
							{
								DrizzleGame.soundBank.PlayCue("Add Stats");
								iAdditionalSkill--;
								PlayerController.getPlayer(0).getCareerData().iTotalEcoScore += cost;
								ScoreController.addScore(new Vector2(sHippy.getPosition().X, sHippy.getPosition().Y + (sHippy.getHeight() - 180)), cost, true);
								if (mbHippySpeech.isVisible())
								{
									cost = 800 + ((harveySkill + iAdditionalSkill) * 400);
									mbHippySpeech.setText(String.Format(Localization.Strings.UpgradeSkill, cost.ToString()), "", "");
								}
							}
							else
							{
								DrizzleGame.soundBank.PlayCue("Add Stats");
								iAdditionalSkill--;
								PlayerController.getPlayer(0).getCoopData().iTotalEcoScore += cost;
								ScoreController.addScore(new Vector2(sHippy.getPosition().X, sHippy.getPosition().Y + (sHippy.getHeight() - 180)), cost, true);
								if (mbHippySpeech.isVisible())
								{
									cost = 800 + ((harveySkill + iAdditionalSkill) * 400);
									mbHippySpeech.setText(String.Format(Localization.Strings.UpgradeSkill, cost.ToString()), "", "");
								}
							}
						}
					}
					if (iSelectedOption == 2)
					{
						if (iAdditionalHealth > 0)
						{
							// Health refund: with a saved level of 0 and 1 pending, it returns 400
							// + 0*400 = 400.
							int cost = 400 + ((harveyHealth + (iAdditionalHealth - 1)) * 400);

							if (GameMenu.bSinglePlayer)
							{
								DrizzleGame.soundBank.PlayCue("Add Stats");
								iAdditionalHealth--;
								PlayerController.getPlayer(0).getCareerData().iTotalEcoScore += cost;
								ScoreController.addScore(new Vector2(sHippy.getPosition().X, sHippy.getPosition().Y + (sHippy.getHeight() - 180)), cost, true);
								if (mbHippySpeech.isVisible())
								{
									cost = 400 + ((harveyHealth + iAdditionalHealth) * 400);
									mbHippySpeech.setText(String.Format(Localization.Strings.UpgradeHealth, cost.ToString()), "", "");
								}
							}
							else
							{
								DrizzleGame.soundBank.PlayCue("Add Stats");
								iAdditionalHealth--;
								PlayerController.getPlayer(0).getCoopData().iTotalEcoScore += cost;
								ScoreController.addScore(new Vector2(sHippy.getPosition().X, sHippy.getPosition().Y + (sHippy.getHeight() - 180)), cost, true);
								if (mbHippySpeech.isVisible())
								{
									cost = 400 + ((harveyHealth + iAdditionalHealth) * 400);
									mbHippySpeech.setText(String.Format(Localization.Strings.UpgradeHealth, cost.ToString()), "", "");
								}
							}
						}
					}

				}

				// Down moves the cursor on every d-pad press. A stick held below -0.4 moves it
				// once per 0.25 of fInputTimer.
				if (GamePadManager.dPadDownPressed(PlayerController.getPlayer(i).playerGamer.PlayerIndex) || 
					(GamePadManager.getLeftStickY(PlayerController.getPlayer(i).playerGamer.PlayerIndex) < -0.4f && fInputTimer >= 0.25f))
				{
					fInputTimer = 0;
					iSelectedOption++;
					DrizzleGame.soundBank.PlayCue("Moving");

					buttonSelected = iSelectedOption - 3;

					// Buttons are scanned in rising order, so each hidden button pushes the cursor
					// on one row and the next j can match it again. This skips a run of hidden
					// buttons in one pass: for example, 2 goes to 3, button 0 is hidden so it goes
					// to 4, and button 1 is selected. If all three are hidden the cursor reaches
					// 6, and the wrap below sets it to 0.
					for (int j = 0; j < buyButtons.Length; j++)
					{
						if (buttonSelected == j)
						{
							if (buyButtons[j].isVisible())
							{
								buyButtons[j].select();
							}
							else
							{
								iSelectedOption++;
								buttonSelected = iSelectedOption - 3;
							}
						}
						else
						{
							buyButtons[j].deselect();
						}
					}

					int cost;

					// Shows the new row's text, with the current price on stat rows. Rows 6 and -1
					// match no case; the wrap blocks below handle them.
					switch (iSelectedOption)
					{
						case 0: cost = 600 + ((harveySpeed + iAdditionalSpeed) * 400);
							mbHippySpeech.setText(String.Format(Localization.Strings.UpgradeSpeed, cost.ToString()), "", "");
							mbHippySpeech.show();
							fMessageTimer = 0;
							break;
						case 1: cost = 800 + ((harveySkill + iAdditionalSkill) * 400);
							mbHippySpeech.setText(String.Format(Localization.Strings.UpgradeSkill, cost.ToString()), "", "");
							mbHippySpeech.show();
							fMessageTimer = 0;
							break;
						case 2: cost = 400 + ((harveyHealth + iAdditionalHealth) * 400);
							mbHippySpeech.setText(String.Format(Localization.Strings.UpgradeHealth, cost.ToString()), "", "");
							mbHippySpeech.show();
							fMessageTimer = 0;
							break;
						case 3: 
							mbHippySpeech.setText(Localization.Strings.UpgradeBarry, "", "");
							mbHippySpeech.show();
							fMessageTimer = 0;
							break;
						case 4:
							mbHippySpeech.setText(Localization.Strings.UpgradeAidy, "", "");
							mbHippySpeech.show();
							fMessageTimer = 0;
							break;
						case 5: 
							mbHippySpeech.setText(Localization.Strings.UpgradeTurby, "", "");
							mbHippySpeech.show();
							fMessageTimer = 0;
							break;
					}
				}

				// Up mirrors Down, with the same stick threshold and the same throttle.
				if (GamePadManager.dPadUpPressed(PlayerController.getPlayer(i).playerGamer.PlayerIndex) ||
					(GamePadManager.getLeftStickY(PlayerController.getPlayer(i).playerGamer.PlayerIndex) > 0.4f && fInputTimer >= 0.25f))
				{
					fInputTimer = 0;
					iSelectedOption--;
					DrizzleGame.soundBank.PlayCue("Moving");

					buttonSelected = iSelectedOption - 3;

					// Buttons are scanned from last to first, so a run of hidden buttons is
					// skipped downward. For example, 5 goes to 4, button 1 is hidden, and the
					// cursor lands on 3.
					for (int j = buyButtons.Length - 1; j > -1; j--)
					{
						if (buttonSelected == j)
						{
							if (buyButtons[j].isVisible())
							{
								buyButtons[j].select();
							}
							else
							{
								iSelectedOption--;
								buttonSelected = iSelectedOption - 3;
							}
						}
						else
						{
							buyButtons[j].deselect();
						}
					}

					int cost;

					switch (iSelectedOption)
					{
						case 0: cost = 600 + ((harveySpeed + iAdditionalSpeed) * 400);
							mbHippySpeech.setText(String.Format(Localization.Strings.UpgradeSpeed, cost.ToString()), "", "");
							mbHippySpeech.show();
							fMessageTimer = 0;
							break;
						case 1: cost = 800 + ((harveySkill + iAdditionalSkill) * 400);
							mbHippySpeech.setText(String.Format(Localization.Strings.UpgradeSkill, cost.ToString()), "", "");
							mbHippySpeech.show();
							fMessageTimer = 0;
							break;
						case 2: cost = 400 + ((harveyHealth + iAdditionalHealth) * 400);
							mbHippySpeech.setText(String.Format(Localization.Strings.UpgradeHealth, cost.ToString()), "", "");
							mbHippySpeech.show();
							fMessageTimer = 0;
							break;
						case 3:
							mbHippySpeech.setText(Localization.Strings.UpgradeBarry, "", "");
							mbHippySpeech.show();
							fMessageTimer = 0;
							break;
						case 4:
							mbHippySpeech.setText(Localization.Strings.UpgradeAidy, "", "");
							mbHippySpeech.show();
							fMessageTimer = 0;
							break;
						case 5:
							mbHippySpeech.setText(Localization.Strings.UpgradeTurby, "", "");
							mbHippySpeech.show();
							fMessageTimer = 0;
							break;
					}
				}

				// Moving past the last row wraps back to speed. The switch here always takes case
				// 0 and shows the speed price.
				if (iSelectedOption > 5)
				{
					iSelectedOption = 0;
					int cost;

					switch (iSelectedOption)
					{
						case 0: cost = 600 + ((harveySpeed + iAdditionalSpeed) * 400);
							mbHippySpeech.setText(String.Format(Localization.Strings.UpgradeSpeed, cost.ToString()), "", "");
							mbHippySpeech.show();
							fMessageTimer = 0;
							break;
						case 1: cost = 800 + ((harveySkill + iAdditionalSkill) * 400);
							mbHippySpeech.setText(String.Format(Localization.Strings.UpgradeSkill, cost.ToString()), "", "");
							mbHippySpeech.show();
							fMessageTimer = 0;
							break;
						case 2: cost = 400 + ((harveyHealth + iAdditionalHealth) * 400);
							mbHippySpeech.setText(String.Format(Localization.Strings.UpgradeHealth, cost.ToString()), "", "");
							mbHippySpeech.show();
							fMessageTimer = 0;
							break;
						case 3:
							mbHippySpeech.setText(Localization.Strings.UpgradeBarry, "", "");
							mbHippySpeech.show();
							fMessageTimer = 0;
							break;
						case 4:
							mbHippySpeech.setText(Localization.Strings.UpgradeAidy, "", "");
							mbHippySpeech.show();
							fMessageTimer = 0;
							break;
						case 5:
							mbHippySpeech.setText(Localization.Strings.UpgradeTurby, "", "");
							mbHippySpeech.show();
							fMessageTimer = 0;
							break;
					}

				}

				if (iSelectedOption < 0)
				{
					// If every robot is unlocked, the walk below passes all three hidden rows and
					// stops at row 2, health.
					iSelectedOption = 5;
					// up from the first stat comes to the last robot still for sale
					while (iSelectedOption > 2 && !buyButtons[iSelectedOption - 3].isVisible())
					{
						iSelectedOption--;
					}
					int cost;

					switch (iSelectedOption)
					{
						case 0: cost = 600 + ((harveySpeed + iAdditionalSpeed) * 400);
							mbHippySpeech.setText(String.Format(Localization.Strings.UpgradeSpeed, cost.ToString()), "", "");
							mbHippySpeech.show();
							fMessageTimer = 0;
							break;
						case 1: cost = 800 + ((harveySkill + iAdditionalSkill) * 400);
							mbHippySpeech.setText(String.Format(Localization.Strings.UpgradeSkill, cost.ToString()), "", "");
							mbHippySpeech.show();
							fMessageTimer = 0;
							break;
						case 2: cost = 400 + ((harveyHealth + iAdditionalHealth) * 400);
							mbHippySpeech.setText(String.Format(Localization.Strings.UpgradeHealth, cost.ToString()), "", "");
							mbHippySpeech.show();
							fMessageTimer = 0;
							break;
						case 3:
							mbHippySpeech.setText(Localization.Strings.UpgradeBarry, "", "");
							mbHippySpeech.show();
							fMessageTimer = 0;
							break;
						case 4:
							mbHippySpeech.setText(Localization.Strings.UpgradeAidy, "", "");
							mbHippySpeech.show();
							fMessageTimer = 0;
							break;
						case 5:
							mbHippySpeech.setText(Localization.Strings.UpgradeTurby, "", "");
							mbHippySpeech.show();
							fMessageTimer = 0;
							break;
					}
				}

				// The final sweep runs once per pad. It keeps each button's highlight in step with
				// the cursor. If the cursor rests on a hidden button, for example after an unlock
				// moved it onto a robot already owned, the sweep moves it one row further and
				// shows that row's message.
				buttonSelected = iSelectedOption - 3;

				for (int j = 0; j < buyButtons.Length; j++)
				{
					if (buttonSelected == j)
					{
						if (buyButtons[j].isVisible())
						{
							buyButtons[j].select();
						}
						else
						{
							iSelectedOption++;
							buttonSelected = iSelectedOption - 3;
							int cost;

							switch (iSelectedOption)
							{
								case 0: cost = 600 + ((harveySpeed + iAdditionalSpeed) * 400);
									mbHippySpeech.setText(String.Format(Localization.Strings.UpgradeSpeed, cost.ToString()), "", "");
									mbHippySpeech.show();
									fMessageTimer = 0;
									break;
								case 1: cost = 800 + ((harveySkill + iAdditionalSkill) * 400);
									mbHippySpeech.setText(String.Format(Localization.Strings.UpgradeSkill, cost.ToString()), "", "");
									mbHippySpeech.show();
									fMessageTimer = 0;
									break;
								case 2: cost = 400 + ((harveyHealth + iAdditionalHealth) * 400);
									mbHippySpeech.setText(String.Format(Localization.Strings.UpgradeHealth, cost.ToString()), "", "");
									mbHippySpeech.show();
									fMessageTimer = 0;
									break;
								case 3:
									mbHippySpeech.setText(Localization.Strings.UpgradeBarry, "", "");
									mbHippySpeech.show();
									fMessageTimer = 0;
									break;
								case 4:
									mbHippySpeech.setText(Localization.Strings.UpgradeAidy, "", "");
									mbHippySpeech.show();
									fMessageTimer = 0;
									break;
								case 5:
									mbHippySpeech.setText(Localization.Strings.UpgradeTurby, "", "");
									mbHippySpeech.show();
									fMessageTimer = 0;
									break;
							}
						}
					}
					else
					{
						buyButtons[j].deselect();
					}
				}
			}
		}

		/// <summary>
		/// Adds the elapsed time to both timers. The 0.25 input threshold and fMessageDisplayTime
		/// are measured in the same unit as time.
		/// </summary>
		public void update(float time)
		{
			fInputTimer += time;
			fMessageTimer += time;
			// ScoreController is advanced here and drawn in render.
			ScoreController.update();

			// Restarts the music whenever the cue is missing, for example after Start cleared it,
			// or when it has finished playing.
			if (musicCue == null || musicCue.IsStopped)
			{
				musicCue = DrizzleGame.soundBank.GetCue("musicunlock");
				musicCue.Play();
			}

			// Hides the bubble once a message has been up for fMessageDisplayTime. Any new message
			// resets the timer and gets the full time again.
			if(fMessageTimer >= fMessageDisplayTime)
			{
				fMessageTimer = 0;
				mbHippySpeech.hide();
			}
		}

		/// <summary>
		/// Draws back to front, so later items appear on top. The robot rows are drawn before the
		/// eco label is set, because renderRobotUpgrade leaves price text in esEcoLabel. The
		/// bubble, the ScoreController output and the continue hint come last.
		/// </summary>
		public void render()
		{
			sBackground.render(DrizzleGame.spriteBatch);

			sTitle.render(DrizzleGame.spriteBatch);

			esTitle.renderFull(DrizzleGame.spriteBatch);

			renderHarveyUpgrade();
			renderRobotUpgrade();

			sHippy.render(DrizzleGame.spriteBatch);

			if (mbHippySpeech.isVisible())
			{
				// The mouth texture is chosen again every frame, open while the bubble is visible
				// and closed otherwise.
				sHippyMouth.initialise(ContentLoader.getTexture("MenuUpgradeHippyMouthOpen"));
			}
			else
			{
				sHippyMouth.initialise(ContentLoader.getTexture("MenuUpgradeHippyMouthClosed"));
			}

			sHippyMouth.render(DrizzleGame.spriteBatch);

			if (GameMenu.bSinglePlayer)
			{
				esEcoLabel.setText(String.Format(Localization.Strings.UpgradeEcoPoints, PlayerController.getPlayer(0).getCareerData().iTotalEcoScore.ToString()));
			}
			else
			{
				esEcoLabel.setText(String.Format(Localization.Strings.UpgradeEcoPoints, PlayerController.getPlayer(0).getCoopData().iTotalEcoScore.ToString()));
			}

			// The points total is centred over the hippy, with its bottom 160 pixels above the
			// hippy's bottom edge.
			esEcoLabel.setPosition(sHippy.getPosition().X + sHippy.getWidth() / 2, sHippy.getPosition().Y + (sHippy.getHeight() - 160) - esEcoLabel.getHeight());
			esEcoLabel.renderFull(DrizzleGame.spriteBatch);

			mbHippySpeech.render();

			ScoreController.render();

			sContinueLabel.renderFull(DrizzleGame.spriteBatch);
		}

		/// <summary>
		/// Draws Harvey's panel: the name, the portrait, the level line and three stat rows of five
		/// dots each. The row matching the cursor is drawn in LimeGreen and the others in Green.
		/// </summary>
		void renderHarveyUpgrade()
		{

			sHarveyBG.render(DrizzleGame.spriteBatch);

			esRobotLabel.setPosition(sHarveyBG.getPosition().X + 16, sHarveyBG.getPosition().Y + 4);
			esRobotLabel.setText(Localization.Strings.Harvey);
			esRobotLabel.renderFull(DrizzleGame.spriteBatch);

			sHarvey.setPosition(sHarveyBG.getPosition().X + 16, esRobotLabel.getPosition().Y + (esRobotLabel.getHeight() + 20));
			sHarvey.render(DrizzleGame.spriteBatch);
			
			esRobotLabel.setPosition(sHarvey.getPosition().X, sHarvey.getPosition().Y + (sHarvey.getHeight() + 10));

			if (GameMenu.bSinglePlayer)
			{
				esRobotLabel.setText(String.Format(Localization.Strings.UpgradeLevel, PlayerController.getPlayer(0).getCareerData().harveyStats.iLevel.ToString()));
			}
			else
			{
				esRobotLabel.setText(String.Format(Localization.Strings.UpgradeLevel, PlayerController.getPlayer(0).getCoopData().harveyStats.iLevel.ToString()));
			}

			esRobotLabel.renderFull(DrizzleGame.spriteBatch);

			esStatLabel.setPosition(sHarveyBG.getPosition().X + 110, sHarveyBG.getPosition().Y + 10);
			if (iSelectedOption == 0)
				esStatLabel.setColour(Color.LimeGreen);
			else
				esStatLabel.setColour(Color.Green);
			esStatLabel.setText(Localization.Strings.Speed);
			esStatLabel.renderFull(DrizzleGame.spriteBatch);

			esStatLabel.setPosition(sHarveyBG.getPosition().X + 110, sHarveyBG.getPosition().Y + 35);
			if (iSelectedOption == 1)
				esStatLabel.setColour(Color.LimeGreen);
			else
				esStatLabel.setColour(Color.Green);
			esStatLabel.setText(Localization.Strings.Water);
			esStatLabel.renderFull(DrizzleGame.spriteBatch);

			esStatLabel.setPosition(sHarveyBG.getPosition().X + 110, sHarveyBG.getPosition().Y + 60);
			if (iSelectedOption == 2)
				esStatLabel.setColour(Color.LimeGreen);
			else
				esStatLabel.setColour(Color.Green);
			esStatLabel.setText(Localization.Strings.Health);
			esStatLabel.renderFull(DrizzleGame.spriteBatch);

			// The buy and sell hint appears beside the panel only while the cursor is on a stat
			// row.
			if (iSelectedOption < 3)
			{
				sActionLabel.setText(Localization.Strings.UpgradeABuyBSell);
				sActionLabel.setPosition(sHarveyBG.getPosition().X + sHarveyBG.getWidth(), sHarveyBG.getPosition().Y);
				sActionLabel.renderFull(DrizzleGame.spriteBatch);
			}
			
			
			// Totals here include pending levels, unlike the saved-only values used by checkInput.
			int harveyHealth;
			int harveySpeed;
			int harveySkill;
			
			if (GameMenu.bSinglePlayer)
			{
				harveyHealth = PlayerController.getPlayer(0).getCareerData().harveyStats.iHealth + iAdditionalHealth;
				harveySpeed = PlayerController.getPlayer(0).getCareerData().harveyStats.iSpeed + iAdditionalSpeed;
				harveySkill = PlayerController.getPlayer(0).getCareerData().harveyStats.iSkill + iAdditionalSkill;

				// For each dot i, below the saved level it is filled, below saved plus pending it
				// is new, and otherwise empty. With a saved level of 2 and 1 pending, dots 0 and 1
				// are filled, dot 2 is new and dots 3 and 4 are empty. Dots sit 200 + i*(width+4)
				// pixels from the panel's left, in rows at +12, +37 and +62 that line up with the
				// labels at +10, +35 and +60.
				for (int i = 0; i < 5; i++)
				{
					if (i < PlayerController.getPlayer(0).getCareerData().harveyStats.iSpeed)
					{
						sDot.initialise(ContentLoader.getTexture("MenuUpgradeHarveyDotFilled"));
						sDot.setPosition(sHarveyBG.getPosition().X + (200 + i * (sDot.getWidth() + 4)), sHarveyBG.getPosition().Y + 12);
						sDot.render(DrizzleGame.spriteBatch);
					}
					else if (i < harveySpeed)
					{
						sDot.initialise(ContentLoader.getTexture("MenuUpgradeHarveyDotNew"));
						sDot.setPosition(sHarveyBG.getPosition().X + (200 + i * (sDot.getWidth() + 4)), sHarveyBG.getPosition().Y + 12);
						sDot.render(DrizzleGame.spriteBatch);
					}
					else
					{
						sDot.initialise(ContentLoader.getTexture("MenuUpgradeHarveyDot"));
						sDot.setPosition(sHarveyBG.getPosition().X + (200 + i * (sDot.getWidth() + 4)), sHarveyBG.getPosition().Y + 12);
						sDot.render(DrizzleGame.spriteBatch);
					}
					if (i < PlayerController.getPlayer(0).getCareerData().harveyStats.iSkill)
					{
						sDot.initialise(ContentLoader.getTexture("MenuUpgradeHarveyDotFilled"));
						sDot.setPosition(sHarveyBG.getPosition().X + (200 + i * (sDot.getWidth() + 4)), sHarveyBG.getPosition().Y + 37);
						sDot.render(DrizzleGame.spriteBatch);
					}
					else if (i < harveySkill)
					{
						sDot.initialise(ContentLoader.getTexture("MenuUpgradeHarveyDotNew"));
						sDot.setPosition(sHarveyBG.getPosition().X + (200 + i * (sDot.getWidth() + 4)), sHarveyBG.getPosition().Y + 37);
						sDot.render(DrizzleGame.spriteBatch);
					}
					else
					{
						sDot.initialise(ContentLoader.getTexture("MenuUpgradeHarveyDot"));
						sDot.setPosition(sHarveyBG.getPosition().X + (200 + i * (sDot.getWidth() + 4)), sHarveyBG.getPosition().Y + 37);
						sDot.render(DrizzleGame.spriteBatch);
					}
					if (i < PlayerController.getPlayer(0).getCareerData().harveyStats.iHealth)
					{
						sDot.initialise(ContentLoader.getTexture("MenuUpgradeHarveyDotFilled"));
						sDot.setPosition(sHarveyBG.getPosition().X + (200 + i * (sDot.getWidth() + 4)), sHarveyBG.getPosition().Y + 62);
						sDot.render(DrizzleGame.spriteBatch);
					}
					else if (i < harveyHealth)
					{
						sDot.initialise(ContentLoader.getTexture("MenuUpgradeHarveyDotNew"));
						sDot.setPosition(sHarveyBG.getPosition().X + (200 + i * (sDot.getWidth() + 4)), sHarveyBG.getPosition().Y + 62);
						sDot.render(DrizzleGame.spriteBatch);
					}
					else
					{
						sDot.initialise(ContentLoader.getTexture("MenuUpgradeHarveyDot"));
						sDot.setPosition(sHarveyBG.getPosition().X + (200 + i * (sDot.getWidth() + 4)), sHarveyBG.getPosition().Y + 62);
						sDot.render(DrizzleGame.spriteBatch);
					}
				}

			}
			else
			{
				// Same dot rules as above, read from player 0's co-op stats.
				harveyHealth = PlayerController.getPlayer(0).getCoopData().harveyStats.iHealth + iAdditionalHealth;
				harveySpeed = PlayerController.getPlayer(0).getCoopData().harveyStats.iSpeed + iAdditionalSpeed;
				harveySkill = PlayerController.getPlayer(0).getCoopData().harveyStats.iSkill + iAdditionalSkill;

				for (int i = 0; i < 5; i++)
				{
					if (i < PlayerController.getPlayer(0).getCoopData().harveyStats.iSpeed)
					{
						sDot.initialise(ContentLoader.getTexture("MenuUpgradeHarveyDotFilled"));
						sDot.setPosition(sHarveyBG.getPosition().X + (200 + i * (sDot.getWidth() + 4)), sHarveyBG.getPosition().Y + 12);
						sDot.render(DrizzleGame.spriteBatch);
					}
					else if (i < harveySpeed)
					{
						sDot.initialise(ContentLoader.getTexture("MenuUpgradeHarveyDotNew"));
						sDot.setPosition(sHarveyBG.getPosition().X + (200 + i * (sDot.getWidth() + 4)), sHarveyBG.getPosition().Y + 12);
						sDot.render(DrizzleGame.spriteBatch);
					}
					else
					{
						sDot.initialise(ContentLoader.getTexture("MenuUpgradeHarveyDot"));
						sDot.setPosition(sHarveyBG.getPosition().X + (200 + i * (sDot.getWidth() + 4)), sHarveyBG.getPosition().Y + 12);
						sDot.render(DrizzleGame.spriteBatch);
					}
					if (i < PlayerController.getPlayer(0).getCoopData().harveyStats.iSkill)
					{
						sDot.initialise(ContentLoader.getTexture("MenuUpgradeHarveyDotFilled"));
						sDot.setPosition(sHarveyBG.getPosition().X + (200 + i * (sDot.getWidth() + 4)), sHarveyBG.getPosition().Y + 37);
						sDot.render(DrizzleGame.spriteBatch);
					}
					else if (i < harveySkill)
					{
						sDot.initialise(ContentLoader.getTexture("MenuUpgradeHarveyDotNew"));
						sDot.setPosition(sHarveyBG.getPosition().X + (200 + i * (sDot.getWidth() + 4)), sHarveyBG.getPosition().Y + 37);
						sDot.render(DrizzleGame.spriteBatch);
					}
					else
					{
						sDot.initialise(ContentLoader.getTexture("MenuUpgradeHarveyDot"));
						sDot.setPosition(sHarveyBG.getPosition().X + (200 + i * (sDot.getWidth() + 4)), sHarveyBG.getPosition().Y + 37);
						sDot.render(DrizzleGame.spriteBatch);
					}
					if (i < PlayerController.getPlayer(0).getCoopData().harveyStats.iHealth)
					{
						sDot.initialise(ContentLoader.getTexture("MenuUpgradeHarveyDotFilled"));
						sDot.setPosition(sHarveyBG.getPosition().X + (200 + i * (sDot.getWidth() + 4)), sHarveyBG.getPosition().Y + 62);
						sDot.render(DrizzleGame.spriteBatch);
					}
					else if (i < harveyHealth)
					{
						sDot.initialise(ContentLoader.getTexture("MenuUpgradeHarveyDotNew"));
						sDot.setPosition(sHarveyBG.getPosition().X + (200 + i * (sDot.getWidth() + 4)), sHarveyBG.getPosition().Y + 62);
						sDot.render(DrizzleGame.spriteBatch);
					}
					else
					{
						sDot.initialise(ContentLoader.getTexture("MenuUpgradeHarveyDot"));
						sDot.setPosition(sHarveyBG.getPosition().X + (200 + i * (sDot.getWidth() + 4)), sHarveyBG.getPosition().Y + 62);
						sDot.render(DrizzleGame.spriteBatch);
					}
				}
			}
		}

		/// <summary>
		/// Draws the three robot rows stacked under Harvey's panel. The first row overlaps the
		/// panel by 8 pixels. For each locked robot, the unlock button is set up and shown with its
		/// price under it. Once the robot is unlocked the button is hidden. checkInput reads this
		/// visibility, which is set only here and not in initialise.
		/// </summary>
		void renderRobotUpgrade()
		{
			sRobotBG.setPosition(sHarveyBG.getPosition().X, sHarveyBG.getPosition().Y + (sHarveyBG.getHeight() - 8));
			sRobotBG.render(DrizzleGame.spriteBatch);

			esRobotLabel.setPosition(sRobotBG.getPosition().X + 16, sRobotBG.getPosition().Y + 4);
			esRobotLabel.setText(Localization.Strings.Barry);
			esRobotLabel.renderFull(DrizzleGame.spriteBatch);

			sShield.setPosition(sRobotBG.getPosition().X + 16, esRobotLabel.getPosition().Y + (esRobotLabel.getHeight() + 4));
			sShield.render(DrizzleGame.spriteBatch);

			if (GameMenu.bSinglePlayer)
			{
				if (!PlayerController.getPlayer(0).getCareerData().bUnlockedTech)
				{
					// The button is placed 120 pixels right and 40 pixels down inside its row, and
					// is set up again every frame while the robot is locked.
					buyButtons[0].initialise(Localization.Strings.Unlock, new Vector2(sRobotBG.getPosition().X + 120, sRobotBG.getPosition().Y + 40), DrizzleGame.sFont, Color.SkyBlue);
					buyButtons[0].show();

					esEcoLabel.setText(String.Format(Localization.Strings.UpgradeCost, iTechCost.ToString()));
					esEcoLabel.setAlignment(StringAlignment.Center);
					// The price is centred under the button, using the shared esEcoLabel. render
					// overwrites that text with the points total afterwards.
					esEcoLabel.setPosition(buyButtons[0].getPosition().X + buyButtons[0].getSizeX() / 2, buyButtons[0].getPosition().Y + buyButtons[0].getSizeY());
					esEcoLabel.renderFull(DrizzleGame.spriteBatch);

					// The buy hint appears beside the row only while the cursor is on this robot's
					// row.
					if(iSelectedOption == 3)
					{
						sActionLabel.setText(Localization.Strings.ABuyRobot);
						sActionLabel.setPosition(sRobotBG.getPosition().X + sRobotBG.getWidth(), sRobotBG.getPosition().Y);
						sActionLabel.renderFull(DrizzleGame.spriteBatch);
					}

				}
				else
				{
					buyButtons[0].hide();
				}
			}
			else
			{
				if (!PlayerController.getPlayer(0).getCoopData().bUnlockedTech)
				{
					buyButtons[0].initialise(Localization.Strings.Unlock, new Vector2(sRobotBG.getPosition().X + 120, sRobotBG.getPosition().Y + 40), DrizzleGame.sFont, Color.SkyBlue);
					buyButtons[0].show();

					esEcoLabel.setText(String.Format(Localization.Strings.UpgradeCost, iTechCost.ToString()));
					esEcoLabel.setAlignment(StringAlignment.Center);
					esEcoLabel.setPosition(buyButtons[0].getPosition().X + buyButtons[0].getSizeX() / 2, buyButtons[0].getPosition().Y + buyButtons[0].getSizeY());
					esEcoLabel.renderFull(DrizzleGame.spriteBatch);

					if(iSelectedOption == 3)
					{
						sActionLabel.setText(Localization.Strings.ABuyRobot);
						sActionLabel.setPosition(sRobotBG.getPosition().X + sRobotBG.getWidth(), sRobotBG.getPosition().Y);
						sActionLabel.renderFull(DrizzleGame.spriteBatch);
					}

				}
				else
				{
					buyButtons[0].hide();
				}
			}
			buyButtons[0].render(DrizzleGame.spriteBatch);

			// The second row starts one row-texture height below the first.
			sRobotBG.setPosition(sHarveyBG.getPosition().X, sHarveyBG.getPosition().Y + (sHarveyBG.getHeight() - 8 + sRobotBG.getHeight()));
			sRobotBG.render(DrizzleGame.spriteBatch);

			esRobotLabel.setPosition(sRobotBG.getPosition().X + 16, sRobotBG.getPosition().Y + 4);
			esRobotLabel.setText(Localization.Strings.Aidy);
			esRobotLabel.renderFull(DrizzleGame.spriteBatch);

			sMedic.setPosition(sRobotBG.getPosition().X + 16, esRobotLabel.getPosition().Y + (esRobotLabel.getHeight() + 4));
			sMedic.render(DrizzleGame.spriteBatch);

			if (GameMenu.bSinglePlayer)
			{
				if (!PlayerController.getPlayer(0).getCareerData().bUnlockedMedic)
				{
					buyButtons[1].initialise(Localization.Strings.Unlock, new Vector2(sRobotBG.getPosition().X + 120, sRobotBG.getPosition().Y + 40), DrizzleGame.sFont, Color.SkyBlue);
					buyButtons[1].show();

					esEcoLabel.setText(String.Format(Localization.Strings.UpgradeCost, iMedicCost.ToString()));
					esEcoLabel.setAlignment(StringAlignment.Center);
					esEcoLabel.setPosition(buyButtons[1].getPosition().X + buyButtons[1].getSizeX() / 2, buyButtons[1].getPosition().Y + buyButtons[1].getSizeY());
					esEcoLabel.renderFull(DrizzleGame.spriteBatch);

					if(iSelectedOption == 4)
					{
						sActionLabel.setText(Localization.Strings.ABuyRobot);
						sActionLabel.setPosition(sRobotBG.getPosition().X + sRobotBG.getWidth(), sRobotBG.getPosition().Y);
						sActionLabel.renderFull(DrizzleGame.spriteBatch);
					}

				}
				else
				{
					buyButtons[1].hide();
				}
			}
			else
			{
				if (!PlayerController.getPlayer(0).getCoopData().bUnlockedMedic)
				{
					buyButtons[1].initialise(Localization.Strings.Unlock, new Vector2(sRobotBG.getPosition().X + 120, sRobotBG.getPosition().Y + 40), DrizzleGame.sFont, Color.SkyBlue);
					buyButtons[1].show();

					esEcoLabel.setText(String.Format(Localization.Strings.UpgradeCost, iMedicCost.ToString()));
					esEcoLabel.setAlignment(StringAlignment.Center);
					esEcoLabel.setPosition(buyButtons[1].getPosition().X + buyButtons[1].getSizeX() / 2, buyButtons[1].getPosition().Y + buyButtons[1].getSizeY());
					esEcoLabel.renderFull(DrizzleGame.spriteBatch);

					if(iSelectedOption == 4)
					{
						sActionLabel.setText(Localization.Strings.ABuyRobot);
						sActionLabel.setPosition(sRobotBG.getPosition().X + sRobotBG.getWidth(), sRobotBG.getPosition().Y);
						sActionLabel.renderFull(DrizzleGame.spriteBatch);
					}

				}
				else
				{
					buyButtons[1].hide();
				}
			}
			buyButtons[1].render(DrizzleGame.spriteBatch);

			// The third row starts two row-texture heights below the first.
			sRobotBG.setPosition(sHarveyBG.getPosition().X, sHarveyBG.getPosition().Y + (sHarveyBG.getHeight() - 8 + 2 *sRobotBG.getHeight()));
			sRobotBG.render(DrizzleGame.spriteBatch);

			esRobotLabel.setPosition(sRobotBG.getPosition().X + 16, sRobotBG.getPosition().Y + 4);
			esRobotLabel.setText(Localization.Strings.Turby);
			esRobotLabel.renderFull(DrizzleGame.spriteBatch);

			sRoger.setPosition(sRobotBG.getPosition().X + 16, esRobotLabel.getPosition().Y + (esRobotLabel.getHeight() + 4));
			sRoger.render(DrizzleGame.spriteBatch);

			if (GameMenu.bSinglePlayer)
			{
				if (!PlayerController.getPlayer(0).getCareerData().bUnlockedFlying)
				{
					buyButtons[2].initialise(Localization.Strings.Unlock, new Vector2(sRobotBG.getPosition().X + 120, sRobotBG.getPosition().Y + 40), DrizzleGame.sFont, Color.SkyBlue);
					buyButtons[2].show();

					esEcoLabel.setText(String.Format(Localization.Strings.UpgradeCost, iFlyingCost.ToString()));
					esEcoLabel.setAlignment(StringAlignment.Center);
					esEcoLabel.setPosition(buyButtons[2].getPosition().X + buyButtons[2].getSizeX() / 2, buyButtons[2].getPosition().Y + buyButtons[2].getSizeY());
					esEcoLabel.renderFull(DrizzleGame.spriteBatch);

					if(iSelectedOption == 5)
					{
						sActionLabel.setText(Localization.Strings.ABuyRobot);
						sActionLabel.setPosition(sRobotBG.getPosition().X + sRobotBG.getWidth(), sRobotBG.getPosition().Y);
						sActionLabel.renderFull(DrizzleGame.spriteBatch);
					}

				}
				else
				{
					buyButtons[2].hide();
				}
			}
			else
			{
				if (!PlayerController.getPlayer(0).getCoopData().bUnlockedFlying)
				{
					buyButtons[2].initialise(Localization.Strings.Unlock, new Vector2(sRobotBG.getPosition().X + 120, sRobotBG.getPosition().Y + 40), DrizzleGame.sFont, Color.SkyBlue);
					buyButtons[2].show();

					esEcoLabel.setText(String.Format(Localization.Strings.UpgradeCost, iFlyingCost.ToString()));
					esEcoLabel.setAlignment(StringAlignment.Center);
					esEcoLabel.setPosition(buyButtons[2].getPosition().X + buyButtons[2].getSizeX() / 2, buyButtons[2].getPosition().Y + buyButtons[2].getSizeY());
					esEcoLabel.renderFull(DrizzleGame.spriteBatch);

					if(iSelectedOption == 5)
					{
						sActionLabel.setText(Localization.Strings.ABuyRobot);
						sActionLabel.setPosition(sRobotBG.getPosition().X + sRobotBG.getWidth(), sRobotBG.getPosition().Y);
						sActionLabel.renderFull(DrizzleGame.spriteBatch);
					}

				}
				else
				{
					buyButtons[2].hide();
				}
			}
			buyButtons[2].render(DrizzleGame.spriteBatch);
		}

		#endregion
	}
}
