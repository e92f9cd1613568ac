/*
 * Shows the story-mode level select as a 3D globe with one factory per level, and lets gamepads
 * browse, unlock and start levels. initialise loads every asset once and must run before reset,
 * which fills the level icons, grade badge and smoke density from the player's career or co-op
 * progress. Each frame checkInput and update share state through the selection state, the rotation
 * flag and the input timer. update also drives the camera through orbit, fly-in, shown and fly-out
 * states. render picks the camera that matches that state and draws the 3D scene under the 2D
 * overlay.
 */
#region Namespaces
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SynoRel;
using Drizzle_Xbox_360.Localization;
#endregion

namespace Drizzle_Xbox_360
{
	public class MenuStory
	{
		/// <summary>
		/// Steps of picking a level: None orbits freely, MoveRound turns the orbit camera toward
		/// the chosen factory, MoveIn flies in, In shows the level panel and allows play, and
		/// MoveOut flies back before returning to None.
		/// </summary>
		private enum SelectState
		{
			None,
			MoveRound,
			MoveIn,
			In,
			MoveOut
		}

		#region Members

		/// <summary>
		/// The globe's transform is set once in initialise and not changed in this file, so the
		/// factory matrices built from its bones stay valid.
		/// </summary>
		private Mesh mGlobe = new Mesh(),
		             mSky = new Mesh();
		/// <summary>
		/// Slot i belongs to level i + 1; the last slot loads a different model from the other
		/// five.
		/// </summary>
		private Mesh[] mFactories = new Mesh[6];
		/// <summary>
		/// Per-level target for the MoveRound turn: X is compared with the orbit camera's pitch and
		/// Y with its heading, in the same units the camera reports.
		/// </summary>
		private Vector2[] vFactoryCoordinates = new Vector2[6];
		/// <summary>
		/// Built in reset, not initialise, so update and render need reset to have run first; slot
		/// i is level i + 1.
		/// </summary>
		private Sprite[] sLevelIcons = new Sprite[6];
		private Sprite sTitle, sLevelDescription, sLevelGrade, sLevelPreview, sLevelHighlight, sBar, sHippy;
		private ExString sLevelRequirement, sLevelName;
		private RTSCamera camera = new RTSCamera();
		private FlytoCamera flytoCamera = new FlytoCamera();
		private Texture2D worldTexture, worldNormal, worldSpecular;
		private Effect globeEffect;
		private bool bShowLevelInfo = false;
		/// <summary>
		/// Grade letters indexed by level number; slot 0 is skipped by every loop that reads it.
		/// </summary>
		private string[] grades;
		private SelectState levelSelectState = SelectState.None;

		/// <summary>
		/// fWorldRotateDelay is the idle time in seconds before the globe spins by itself.
		/// fInputTimer counts seconds since the last stick move, and fInputDelay is the gap that
		/// must pass before the stick can change the selection again.
		/// </summary>
		private float fWorldRotateDelay = 4.0f,
		              fInputDelay = 0.25f,
		              fInputTimer;

		private ExString sBackLabel = new ExString(),
		                 sContinueLabel = new ExString(),
		                 sPlayLabel = new ExString(),
		                 sBuyNowLabel = new ExString();

		/// <summary>
		/// The three boxes are drawn every frame; each shows only once its show method has been
		/// called.
		/// </summary>
		MessageBox mbLevelUnlock, mbWelcome, mbGameEnd;

		/// <summary>
		/// Rewritten by every checkInput call and read by update to hold back the automatic spin.
		/// </summary>
		bool bPlayerRotatingWorld = false;

		#endregion

		#region Initialise & Reset

		public void initialise()
		{
			// Intialise the game world.
			mGlobe.setModel( ContentLoader.getModel( "WorldGlobe" ) );
			// The sky sphere is scaled to 1200, which stays inside the 10000 value both cameras
			// are given as their last projection argument.
			mSky.setModel( ContentLoader.getModel( "WorldSkySphere" ) );
			worldTexture = ContentLoader.getTexture( "MenuStoryGlobeTexture" );
			worldNormal = ContentLoader.getTexture( "MenuStoryGlobeNormal" );
			worldSpecular = ContentLoader.getTexture( "MenuStoryGlobeSpecular" );
			globeEffect = ContentLoader.getShader( "SpecularNormal" );
			mGlobe.setRotation( Vector3.Zero );
			mGlobe.setPosition( Vector3.Zero );
			mGlobe.setScale( new Vector3( 2.0f, 2.0f, 2.0f ) );
			mSky.setScale( new Vector3( 1200.0f, 1200.0f, 1200.0f ) );

			// Set the camera on the world.
			camera.initialise( GameHelper.getScreenWidth(), GameHelper.getScreenHeight(), 45, 1f, 10000);
			camera.setLookAt( 0.0f, 0.0f, 0.0f );
			camera.setUpDirection( 0.0f, 1.0f, 0.0f );
			camera.setDistance( 1000.0f );
			// Both cameras get the same projection arguments, so the switch between them in render
			// does not change the field of view.
			camera.rotateAroundTarget( 1.0f, 45 );

			flytoCamera.initialise( GameHelper.getScreenWidth(), GameHelper.getScreenHeight(), 45, 1f, 10000 );

			// Message Boxes.
			mbLevelUnlock = new MessageBox();
			mbLevelUnlock.initialise( ContentLoader.getTexture( "MessageBoxError" ) );
			// Centres the box on screen: with a 1280-wide screen and a 400-wide box, x = 640 - 200
			// = 440.
			mbLevelUnlock.setPosition( GameHelper.getScreenWidth() / 2 - mbLevelUnlock.getWidth() / 2, GameHelper.getScreenHeight() / 2 - mbLevelUnlock.getHeight() / 2 );

			mbWelcome = new MessageBox();
			mbWelcome.initialise( ContentLoader.getTexture( "MessageBoxError" ) );
			mbWelcome.setText( Strings.StoryWelcome, "", Strings.AContinue );
			mbWelcome.setPosition( GameHelper.getScreenWidth() / 2 - mbWelcome.getWidth() / 2, GameHelper.getScreenHeight() / 2 - mbWelcome.getHeight() / 2 );

			mbGameEnd = new MessageBox();
			mbGameEnd.initialise( ContentLoader.getTexture( "MessageBoxError" ) );
			mbGameEnd.setText( Strings.EndGame, "", Strings.AContinue );
			mbGameEnd.setPosition( GameHelper.getScreenWidth() / 2 - mbGameEnd.getWidth() / 2, GameHelper.getScreenHeight() / 2 - mbGameEnd.getHeight() / 2 );

			// Level information.
			sLevelDescription = new Sprite();
			sLevelDescription.initialise( ContentLoader.getTexture( "MenuStoryDetailBG" ) );
			sLevelDescription.setPosition( 0, GameHelper.MarginTop + 142 );
			sLevelGrade = new Sprite();
			// These sprites get their positions from the description panel in update, so the
			// negative pivots set where they sit inside that panel.
			sLevelGrade.setPivot( -212, -337 );
			sLevelPreview = new Sprite();
			sLevelPreview.setPivot( -144, -40 );
			sLevelHighlight = new Sprite();
			sLevelHighlight.initialise( ContentLoader.getTexture( "MenuStoryLevelHighlight" ) );
			sLevelHighlight.setPivot( sLevelHighlight.getWidth() / 2, sLevelHighlight.getHeight() / 2 );
			sLevelName = new ExString();
			sLevelName.initialise( DrizzleGame.sFont, Color.SkyBlue );
			sLevelName.setAlignment( StringAlignment.Center );
			sLevelName.setScale( 1.5f );
			sLevelRequirement = new ExString();
			sLevelRequirement.initialise( DrizzleGame.sFont, Color.SkyBlue );
			sLevelRequirement.setAlignment( StringAlignment.Center );
			sLevelRequirement.setScale( 0.8f );

			// Sprites.
			sTitle = new Sprite();
			sTitle.initialise( ContentLoader.getTexture( "MenuStoryTitle" ) );
			sTitle.setPivot( sTitle.getWidth() / 2, 0 );
			sTitle.setPosition( GameHelper.getScreenWidth() / 2, 0 );
			sBar = new Sprite();
			sBar.initialise( ContentLoader.getTexture( "MenuStoryPole" ) );
			sBar.setPivot( 0, sBar.getHeight() / 2 );
			sBar.setPosition( 0, GameHelper.MarginTop + 91 );
			sHippy = new Sprite();
			sHippy.initialise( ContentLoader.getTexture( "MenuStoryHippy" ) );
			sHippy.setPosition( 600, GameHelper.getScreenHeight() - sHippy.getHeight() );

			// Initialise the factories at their level in the world.
			for ( int i = 0; i < mFactories.Length; i++ )
			{
				mFactories[ i ] = new Mesh();
				// Slot 5, which is level 6, uses its own model.
				if ( i == 5 )
				{
					mFactories[ i ].setModel( ContentLoader.getModel( "WorldGodzilla" ) );
				}
				else
				{
					mFactories[ i ].setModel( ContentLoader.getModel( "WorldFactory" ) );
				}
				// Each factory sits on the globe bone named "Level1" to "Level6" at a quarter of
				// its size. Its world matrix is taken once here, so its smoke emitters in reset
				// and the fly-in target in update both read this fixed matrix.
				mFactories[ i ].setWorldMatrix( Matrix.CreateScale( 0.25f ) * mGlobe.getBoneMatrix( mGlobe.getBoneId( "Level" + (i+1) ) ) );
			}

			// X pairs with the camera pitch and Y with its heading. Headings are compared with a
			// +360 wrap in update, so Y values up to 360 still take the short way round.
			vFactoryCoordinates[0] = new Vector2( 40.5f, 110.2f );
			vFactoryCoordinates[1] = new Vector2( 51f, 91.5f );
			vFactoryCoordinates[2] = new Vector2( 36.7f, 212.8f );
			vFactoryCoordinates[3] = new Vector2( 61.6f, 201.2f );
			vFactoryCoordinates[4] = new Vector2( 125f, 70.3f );
			vFactoryCoordinates[5] = new Vector2( 62.8f, 311f );

			// Back label.
			sBackLabel.initialise( DrizzleGame.sLargeFont, Color.SkyBlue );
			sBackLabel.setText( Strings.BBack );
			sBackLabel.setScale( 0.5f );
			sBackLabel.setAlignment( StringAlignment.Left );
			// Sits on the bottom margin: the label's height is taken off so its lower edge lines
			// up with MarginBottom.
			sBackLabel.setPosition( GameHelper.MarginLeft, GameHelper.MarginBottom - sBackLabel.getHeight() );

			// Initialise the continue label.
			sContinueLabel.initialise( DrizzleGame.sLargeFont, Color.SkyBlue );
			sContinueLabel.setText( Strings.ASelect );
			sContinueLabel.setScale( 0.5f );
			sContinueLabel.setAlignment( StringAlignment.Right );
			sContinueLabel.setPosition( GameHelper.getScreenWidth() - GameHelper.MarginLeft, GameHelper.MarginBottom - sContinueLabel.getHeight() );

			// Initialise the play label.
			sPlayLabel.initialise( DrizzleGame.sLargeFont, Color.SkyBlue );
			sPlayLabel.setText( Strings.APlay );
			sPlayLabel.setScale( 0.5f );
			sPlayLabel.setAlignment( StringAlignment.Right );
			sPlayLabel.setPosition( GameHelper.getScreenWidth() - GameHelper.MarginLeft, GameHelper.MarginBottom - sPlayLabel.getHeight() );

			// Get the game/trial.
			if ( Guide.IsTrialMode )
			{	// Buy Now.
				// Set up only in trial mode; render draws it only under the same condition. It
				// borrows the continue label's height so both share a baseline.
				sBuyNowLabel.initialise( DrizzleGame.sLargeFont, Color.White );
				sBuyNowLabel.setText( Strings.YBuyGame );
				sBuyNowLabel.setAlignment( StringAlignment.Center );
				sBuyNowLabel.setScale( 0.5f );
				sBuyNowLabel.setPosition( GameHelper.getScreenWidth() / 2, GameHelper.MarginBottom - sContinueLabel.getHeight() );
			}
		}
		public void reset()
		{
			// Every entry to the screen starts on level 1; checkInput and update treat this value
			// as 1-based when they index the icon array.
			GameSettings.iSelectedLevel = 1;
			bShowLevelInfo = false;
			levelSelectState = SelectState.None;
			mbLevelUnlock.hide();

			// With no player, nothing below runs, so icons, grades and smoke keep whatever an
			// earlier reset left.
			if ( PlayerController.getPlayerCount() == 0 ) return;
			if ( PlayerController.getPlayer( 0 ).isNewPlayer() )
			{
				// A new player sees the welcome box, which checkInput closes with A or Start and
				// which blocks level browsing while shown.
				mbWelcome.show();
			}
			else
			{
				mbWelcome.hide();
			}

			// Splits the width between margins evenly across the icons. With margins 64 and 1216
			// the offset is 1152 / 6 = 192, and icon 2 is centred at 64 + 96 + 384 = 544.
			int iIconOffset = ( GameHelper.MarginRight - GameHelper.MarginLeft ) / sLevelIcons.Length;

			bool[] bLevelUnlocked;
			if ( GameMenu.bSinglePlayer )
			{
				// Single player reads career progress and co-op reads co-op progress, always from
				// player 0; both arrays are indexed by level number.
				grades = PlayerController.getPlayer( 0 ).getCareerData().sLevelGrades;
				bLevelUnlocked = PlayerController.getPlayer( 0 ).getCareerData().bLevelUnlocked;
			}
			else
			{
				grades = PlayerController.getPlayer( 0 ).getCoopData().sLevelGrades;
				bLevelUnlocked = PlayerController.getPlayer( 0 ).getCoopData().bLevelUnlocked;
			}

			for ( int i = 0; i < sLevelIcons.Length; i++ )
			{
				// Level numbers start at 1, so icon i checks unlock slot i + 1.
				if ( bLevelUnlocked[ i + 1 ] )
				{
					sLevelIcons[ i ] = new Sprite();
					sLevelIcons[ i ].initialise( ContentLoader.getTexture( "MenuStory" + ( (LevelName)( i + 1 ) ) + "Icon" ) );
					sLevelIcons[ i ].setPivot( sLevelIcons[ i ].getWidth() / 2, sLevelIcons[ i ].getHeight() / 2 );
					sLevelIcons[ i ].setPosition( GameHelper.MarginLeft + iIconOffset / 2 + i * iIconOffset, GameHelper.MarginTop + 91 );

					// Runs for each unlocked icon in ascending order, so the bar ends up stretched
					// to the left edge of the furthest unlocked one: 544 - 64 / 2 = 512 for a
					// 64-wide icon at 544.
					sBar.setScale( sLevelIcons[ i ].getPosition().X - sLevelIcons[ i ].getWidth() / 2, 1 );
				}
				else
				{
					sLevelIcons[ i ] = new Sprite();
					sLevelIcons[ i ].initialise( ContentLoader.getTexture( "MenuStoryLocked" ) );
					sLevelIcons[ i ].setPivot( sLevelIcons[ i ].getWidth() / 2, sLevelIcons[ i ].getHeight() / 2 );
					sLevelIcons[ i ].setPosition( GameHelper.MarginLeft + iIconOffset / 2 + i * iIconOffset, GameHelper.MarginTop + 91 );
				}
			}
			// Uses a fixed preview texture. checkInput loads previews by LevelName once the
			// selection moves.
			sLevelPreview.initialise( ContentLoader.getTexture( "MenuStoryEnglandPreview" ) );
			string sGrade;
			if ( GameMenu.bSinglePlayer )
			{
				sGrade = PlayerController.getPlayer( 0 ).getCareerData().sLevelGrades[ GameSettings.iSelectedLevel ];
			}
			else
			{
				sGrade = PlayerController.getPlayer( 0 ).getCoopData().sLevelGrades[ GameSettings.iSelectedLevel ];
			}

			// Anything other than A, B, C, D or F, including an empty grade, gets the "pixel"
			// texture in place of a badge.
			switch ( sGrade )
			{
				case "A":
					sLevelGrade.initialise( ContentLoader.getTexture( "GradeA" ) );
					break;
				case "B":
					sLevelGrade.initialise( ContentLoader.getTexture( "GradeB" ) );
					break;
				case "C":
					sLevelGrade.initialise( ContentLoader.getTexture( "GradeC" ) );
					break;
				case "D":
					sLevelGrade.initialise( ContentLoader.getTexture( "GradeD" ) );
					break;
				case "F":
					sLevelGrade.initialise( ContentLoader.getTexture( "GradeF" ) );
					break;
				default:
					sLevelGrade.initialise( ContentLoader.getTexture( "pixel" ) );
					break;
			}

			// Averages the grades of levels 1 to grades.Length - 1, scoring A = 1, B = 0.75, C =
			// 0.5, D = 0.25 and everything else 0. The for header adds each grade[i] after the
			// body sets it. Example: grades A, B, C and three blanks give 2.25 / 6 = 0.375.
			float fOverallGrade = 0;
			float[] grade = new float[grades.Length - 1];

			for ( int i = 0; i < grade.Length; fOverallGrade += grade[ i ], i++ )
			{
				grade[ i ] = 0;
				if ( !String.IsNullOrEmpty( grades[i+1] ) )
				{
					switch( grades[ i+1 ] )
					{
						case "A":
							grade[ i ] = 1;
							break;
						case "B":
							grade[ i ] = 0.75f;
							break;
						case "C":
							grade[ i ] = 0.5f;
							break;
						case "D":
							grade[ i ] = 0.25f;
							break;
						default:
							grade[ i ] = 0;
							break;
					}
				}
			}

			fOverallGrade /= grade.Length;

			// Adjust the smoke for the factories.
			for ( int iFactory = 0; iFactory < mFactories.Length; iFactory++ )
			{
				// Every bone of a factory model whose name contains "Smoke" becomes an emitter.
				// Its key joins factory and bone index, so each key is unique.
				for ( int iBone = 0; iBone < mFactories[ iFactory ].getBoneCount(); iBone++ )
				{
					if ( mFactories[ iFactory ].getBoneName( iBone ).Contains( "Smoke" ) )
					{
						// Emission is 1 minus that level's score: an A factory gives 0, an
						// ungraded one gives full smoke. This indexes grade by factory slot, so
						// grades must hold at least seven entries (slot 0 plus six levels).
						ParticleManager.addFactorySmoke( "FactorySmoke" + iFactory + "-" + iBone, mFactories[ iFactory ].getWorld(), mFactories[ iFactory ].getBoneMatrix( iBone ).Translation, 1 - grade[ iFactory ] );
					}
				}
			}

			// World smoke and clouds shrink as the average improves. From the 0.375 example the
			// density is 0.625.
			ParticleManager.addWorldSmoke( "WorldSmoke", Vector3.Zero, 1.0f - fOverallGrade );
			ParticleManager.addWorldClouds( "WorldClouds", Vector3.Zero, 1.0f - fOverallGrade );

			// Warm the particles.
			for ( int i = 0; i < 20; i++ )
			ParticleManager.update( 1f / 60f );
		}
		#endregion

		public void update( GameTime time )
		{
			// Update the world rotation.
			if ( !bPlayerRotatingWorld )
			{
				// Once the delay has counted down, the globe spins by a fixed step each call, so
				// its speed follows the frame rate and not elapsed time.
				if ( fWorldRotateDelay < 0f )
				{
					camera.rotateAroundTargetHeading( -0.1f );
				}
				else
				{
					fWorldRotateDelay -= (float)time.ElapsedGameTime.TotalSeconds;
				}
			}
			else if ( fWorldRotateDelay < 4f ) 
			{
				// Any player rotation restores the full 4 seconds, so the spin resumes only 4 idle
				// seconds after the stick is released.
				fWorldRotateDelay = 4f;
			}

			int iIconOffset = ( GameHelper.MarginRight - GameHelper.MarginLeft ) / sLevelIcons.Length;
			fInputTimer += (float)time.ElapsedGameTime.TotalSeconds;
			// The selected level is 1-based and icon slots are 0-based, hence the - 1.
			sLevelHighlight.setPosition( sLevelIcons[ GameSettings.iSelectedLevel - 1 ].getPosition() );

			string[] sLevelGrades;
			bool[] bLevelUnlocked;

			bool bNewUnlocks = false;
			if ( GameMenu.bSinglePlayer )
			{
				sLevelGrades = PlayerController.getPlayer( 0 ).getCareerData().sLevelGrades;
				bLevelUnlocked = PlayerController.getPlayer( 0 ).getCareerData().bLevelUnlocked;
			}
			else
			{
				sLevelGrades = PlayerController.getPlayer( 0 ).getCoopData().sLevelGrades;
				bLevelUnlocked = PlayerController.getPlayer( 0 ).getCoopData().bLevelUnlocked;
			}

			// A grade of A or B on level i unlocks level i + 1, so starting at 1 covers unlocks
			// for levels 2 to 6. Example: level 3 graded B while level 4 is locked swaps icon slot
			// 3 to its real texture.
			for ( int i = 1; i < sLevelIcons.Length; i++ )
			{
				if ( sLevelGrades[ i ] == "B" || sLevelGrades[ i ] == "A" )
				{
					// Checking the flag first makes each unlock happen once. The flag is written
					// into the player's own array, which is then saved, so the sound, particles
					// and save do not repeat on later frames.
					if ( !bLevelUnlocked[ i + 1 ] )
					{
						bLevelUnlocked[ i + 1 ] = true;
						sLevelIcons[ i ].initialise( ContentLoader.getTexture( "MenuStory" + ( (LevelName) ( i + 1 ) ) + "Icon" ) );
						sLevelIcons[ i ].setPivot( sLevelIcons[ i ].getWidth() / 2, sLevelIcons[ i ].getHeight() / 2 );
						sLevelIcons[ i ].setPosition( GameHelper.MarginLeft + iIconOffset / 2 + i * iIconOffset, GameHelper.MarginTop + 91 );

						// The bar is stretched to the new icon the same way reset does it.
						sBar.setScale( sLevelIcons[ i ].getPosition().X - sLevelIcons[ i ].getWidth() / 2, 1 );

						DrizzleGame.soundBank.PlayCue( "Unlock" );
						ParticleManager2D.upgradeParticles.AddParticles( sLevelIcons[ i ].getPosition() );
						ProfileSave.saveAllProfiles();
						bNewUnlocks = true;
					}
				}

			}

			if ( bNewUnlocks )
			{
				// Same averaging as in reset, but here the result only decides whether the
				// end-game box appears; smoke density is not changed.
				float fOverallGrade = 0;
				float[] grade = new float[ sLevelGrades.Length - 1 ];

				for ( int i = 0; i < grade.Length; fOverallGrade += grade[ i ], i++ )
				{
					grade[ i ] = 0;
					if ( !String.IsNullOrEmpty( sLevelGrades[ i + 1 ] ) )
					{
						switch ( sLevelGrades[ i + 1 ] )
						{
							case "A":
								grade[ i ] = 1;
								break;
							case "B":
								grade[ i ] = 0.75f;
								break;
							case "C":
								grade[ i ] = 0.5f;
								break;
							case "D":
								grade[ i ] = 0.25f;
								break;
							default:
								grade[ i ] = 0;
								break;
						}
					}
				}

				fOverallGrade /= grade.Length;

				// The average is exactly 1 only when every level has an A. The last condition
				// limits the box to a return from a game, when a new unlock has just been
				// detected.
				if ( PlayerController.getPlayer( 0 ).checkAward( GameAward.GradeTastic ) && fOverallGrade == 1 && StateManager.getPreviousState() == GameState.InGame )
				{
					mbGameEnd.show();
				}	
				bNewUnlocks = false;
			}

			// Update the camera.
			switch ( levelSelectState )
			{
				case SelectState.MoveRound:
				{
					// The pitch turn is proportional with a 1-unit dead band. At pitch 60 with
					// target 40.5 and a 1/60 s frame, the step is 19.5 * 8 / 60 = 2.6 toward the
					// target, so the camera slows as it arrives.
					if ( camera.getPitch() > vFactoryCoordinates[ GameSettings.iSelectedLevel - 1 ].X + 1 )
					{	// Rotate to X.
						camera.rotateAroundTargetPitch( -( MathHelper.Distance( camera.getPitch(), vFactoryCoordinates[ GameSettings.iSelectedLevel - 1 ].X ) * 8 * (float)time.ElapsedGameTime.TotalSeconds) );
					}
					else if ( camera.getPitch() < vFactoryCoordinates[ GameSettings.iSelectedLevel - 1 ].X - 1 )
					{
						camera.rotateAroundTargetPitch( MathHelper.Distance( camera.getPitch(), vFactoryCoordinates[ GameSettings.iSelectedLevel - 1 ].X ) * 8 * (float)time.ElapsedGameTime.TotalSeconds );
					}
					
					if ( camera.getHeading() > vFactoryCoordinates[ GameSettings.iSelectedLevel - 1 ].Y )
					{	// Rotate to Y.
						// Heading is above target: the turn goes either straight down or up
						// through 360 to target + 360, whichever is shorter. Heading 350 with
						// target 10 compares 340 with 20, so it turns upward.
						float fTargetAngle = vFactoryCoordinates[ GameSettings.iSelectedLevel - 1 ].Y + 360;
						if ( MathHelper.Distance( camera.getHeading(), vFactoryCoordinates[ GameSettings.iSelectedLevel - 1 ].Y ) < MathHelper.Distance( camera.getHeading(), fTargetAngle ) )
						{
							camera.rotateAroundTargetHeading( -( MathHelper.Distance( camera.getHeading(), vFactoryCoordinates[ GameSettings.iSelectedLevel - 1 ].Y ) * 8 * (float)time.ElapsedGameTime.TotalSeconds ) );
						}
						else
						{
							camera.rotateAroundTargetHeading( MathHelper.Distance( camera.getHeading(), fTargetAngle ) * 8 * (float)time.ElapsedGameTime.TotalSeconds );
						}
					}
					else
					{
						// Heading is below target: the turn goes straight up, or down through the
						// wrap, whichever is shorter. Heading 5 with target 311 compares 306 with
						// 365 - 311 = 54, so it turns downward.
						float fTargetAngle = camera.getHeading() + 360;
						if ( MathHelper.Distance( camera.getHeading(), vFactoryCoordinates[ GameSettings.iSelectedLevel - 1 ].Y ) < MathHelper.Distance( vFactoryCoordinates[ GameSettings.iSelectedLevel - 1 ].Y, fTargetAngle ) )
						{
							camera.rotateAroundTargetHeading( MathHelper.Distance( camera.getHeading(), vFactoryCoordinates[ GameSettings.iSelectedLevel - 1 ].Y ) * 8 * (float)time.ElapsedGameTime.TotalSeconds );
						}
						else
						{
							camera.rotateAroundTargetHeading( -( MathHelper.Distance( vFactoryCoordinates[ GameSettings.iSelectedLevel - 1 ].Y , fTargetAngle ) * 8 * (float)time.ElapsedGameTime.TotalSeconds) );
						}
					}

					// Once pitch and heading are both within 1 of the target, the fly camera takes
					// over from the orbit camera's current view.
					if ( camera.getHeading() > vFactoryCoordinates[ GameSettings.iSelectedLevel - 1 ].Y - 1 && camera.getHeading() < vFactoryCoordinates[ GameSettings.iSelectedLevel - 1 ].Y + 1 &&
						 camera.getPitch() > vFactoryCoordinates[ GameSettings.iSelectedLevel - 1 ].X - 1 && camera.getPitch() < vFactoryCoordinates[ GameSettings.iSelectedLevel - 1 ].X + 1 )
					{	// We are roughly pointing at the target, fly in.
						levelSelectState = SelectState.MoveIn;
						flytoCamera.setTransitionSpeed( 2 );
						flytoCamera.reset();
						flytoCamera.setSource( camera.getPosition(), camera.getLookAt(), camera.getUpDirection(), -camera.getUpDirection(), 250 );
						// The flight ends 250 units behind the factory along its Backward axis and
						// 60 above it, looking at a point 50 up its Up axis. The factory's Forward
						// is passed as the last direction.
						flytoCamera.setDestination( mFactories[ GameSettings.iSelectedLevel - 1 ].getWorld().Translation + mFactories[ GameSettings.iSelectedLevel - 1 ].getWorld().Backward * 250 + mFactories[ GameSettings.iSelectedLevel - 1 ].getWorld().Up * 60, mFactories[ GameSettings.iSelectedLevel - 1 ].getWorld().Translation + mFactories[ GameSettings.iSelectedLevel - 1 ].getWorld().Up * 50, mFactories[ GameSettings.iSelectedLevel - 1 ].getWorld().Up, mFactories[ GameSettings.iSelectedLevel - 1 ].getWorld().Forward , 1800 );
						// Text for the level panel is set once, at the start of the fly-in, not
						// every frame.
						sLevelName.setText( ( (LevelName)GameSettings.iSelectedLevel ).ToString() );

						// Loads the level's XML asset "Level" plus the number. The text chooses
						// the singular noun when a count is 1 and the plural otherwise, for both
						// eco thresholds.
						LevelData data = (LevelData)ContentLoader.getXML( "Level" + GameSettings.iSelectedLevel.ToString() );
						string requirement = Strings.StoryGrade + " " + data.settings.iEcoA.ToString();
						if ( data.settings.iEcoA == 1 ) requirement += " " + Strings.Tree;
						else requirement += " " + Strings.Trees;
						requirement += Strings.StoryGrade2 + " " + data.settings.iEcoB.ToString();
						if ( data.settings.iEcoB == 1 ) requirement += " " + Strings.Tree;
						else requirement += " " + Strings.Trees;
						sLevelRequirement.setText( requirement );
					}
					break;
				}
				case SelectState.MoveIn:
				{	// Flying in
					// MoveIn and MoveOut last until the fly camera reports it has reached the
					// matching end state.
					if ( flytoCamera.getState() == FlytoCamera.CameraState.In )
					{
						levelSelectState = SelectState.In;
					}
					break;
				}
				case SelectState.MoveOut:
				{	// Flying back to normal
					if ( flytoCamera.getState() == FlytoCamera.CameraState.Out )
					{
						levelSelectState = SelectState.None;
					}
					break;
				}
				default:
				{
					break;
				}
			}

			// Update the description.
			float fPercentTransition = 0;
			// Progress is 1 while In, follows the fly camera during MoveIn and MoveOut, and is 0
			// otherwise, so the panel is hidden in None and MoveRound.
			switch ( levelSelectState )
			{
				case SelectState.In:
				{
					fPercentTransition = 1.0f;
					break;
				}
				case SelectState.MoveIn:
				case SelectState.MoveOut:
				{
					fPercentTransition = flytoCamera.getTransitionPercent();
					break;
				}
				default:
				{
					fPercentTransition = 0;
					break;
				}
			}
			// bShowLevelInfo also blocks level browsing in checkInput for as long as the panel is
			// visible.
			if ( fPercentTransition > 0 )
			{
				bShowLevelInfo = true;
				// Slides the panel in from off the left edge. With a 500-wide panel at 0.5
				// progress, x = -250.
				sLevelDescription.setPosition( Vector2.Lerp( new Vector2( -sLevelDescription.getWidth(), GameHelper.MarginTop + 142 ), new Vector2( 0, GameHelper.MarginTop + 142 ), fPercentTransition ) );
				this.sLevelGrade.setPosition( sLevelDescription.getPosition() );
				sLevelPreview.setPosition( sLevelDescription.getPosition() );
				sLevelName.setPosition( sLevelDescription.getPosition() + new Vector2( 252, 210 ) );
				sLevelRequirement.setPosition( sLevelDescription.getPosition() + new Vector2( 252, 255 ) );
			}
			else
			{
				bShowLevelInfo = false;
			}

			// Both cameras update every frame, even when render uses only one of them.
			camera.update();
			flytoCamera.update( (float)time.ElapsedGameTime.TotalSeconds );

			ParticleManager.update( (float)time.ElapsedGameTime.TotalSeconds );
		}


		public void checkInput()
		{
			// Reset on each call and set again below by any connected pad, so one pad's stick
			// keeps the spin held even if the others are idle.
			bPlayerRotatingWorld = false;
			// Check for gamepad input from any connected gamepad
			for ( int i = 0; i < 4; i++ )
			{
				if ( GamePadManager.isConnected( (PlayerIndex)i ) )
				{
					if ( levelSelectState == SelectState.None )
					{	// Rotate the camera in the level select screen.
						// Pitch changes only if the result stays strictly between 1 and 179. Pitch
						// 1.5 with stick 0.8 would give 0.7, so that move is dropped, while
						// heading turns freely.
						if ( camera.getPitch() - GamePadManager.getRightStickY( (PlayerIndex)i ) > 1 && camera.getPitch() - GamePadManager.getRightStickY( (PlayerIndex)i ) < 179 )
						{
							camera.rotateAroundTargetPitch( -GamePadManager.getRightStickY( (PlayerIndex)i ) );
						}
						camera.rotateAroundTargetHeading( -GamePadManager.getRightStickX( (PlayerIndex)i ) );
						if ( GamePadManager.getRightStickY( (PlayerIndex)i ) != 0 || GamePadManager.getRightStickX( (PlayerIndex)i ) != 0 )
						{
							bPlayerRotatingWorld = true;
						}
					}
					else
					{
						// Outside None, the state itself holds the automatic spin.
						bPlayerRotatingWorld = true;
					}
					if ( GamePadManager.bButtonPressed( (PlayerIndex)i ) || GamePadManager.backButtonPressed( (PlayerIndex)i ) )
					{	// If the B or Back button is pressed, quit this state.
						switch ( levelSelectState )
						{
							// B or Back leaves the screen from None. In MoveRound it just stops
							// turning where the camera is. During or after the fly-in it starts a
							// return at 0.5 speed, slower than the 2 used for the fly-in.
							case SelectState.None:
							{
								DrizzleGame.soundBank.PlayCue( "Back" );
								GameMenu.state = GameMenuState.ModeSelect;
								break;
							}
							case SelectState.MoveRound:
							{	// Return back out.
								levelSelectState = SelectState.None;
								break;
							}
							case SelectState.MoveIn:
							case SelectState.In:
							{	// RETREAT!
								levelSelectState = SelectState.MoveOut;
								flytoCamera.setState( FlytoCamera.CameraState.MoveOut );
								flytoCamera.setTransitionSpeed( 0.5f );
								break;
							}
							default:
								break;
						}
					}

					// Any exception from opening the marketplace is caught and ignored, so the
					// menu keeps running.
					if ( Guide.IsTrialMode && GamePadManager.yButtonPressed( (PlayerIndex)i ) )
					{	// Show marketplace
						try
						{
							Guide.ShowMarketplace( (PlayerIndex)i );
						}
						catch
						{
						}
					}

					bool bWarning = false;
					if ( GamePadManager.aButtonPressed( (PlayerIndex)i ) || GamePadManager.startButtonPressed( (PlayerIndex)i ) )
					{	// If this is the trial and the player selects a level that's not available in the trial, 
						// put up a warning.
						if ( Guide.IsTrialMode && GameSettings.iSelectedLevel > 2 )
						{
							ToolTip.setTextBackground( ContentLoader.getTexture( "MessageBoxError" ) );
							ToolTip.setTextBGPosition( new Vector2( GameHelper.getScreenWidth() / 2 - ContentLoader.getTexture( "MessageBoxError" ).Width / 2, GameHelper.getScreenHeight() / 2 - ContentLoader.getTexture( "MessageBoxError" ).Height / 2 ) );
							ToolTip.show( 3, Strings.WarningTrial );
							bWarning = true;
						}
						if ( !bWarning )
						{
							// Message boxes take the press first. Closing the welcome box marks
							// player 0 as no longer new, so reset will not show it again.
							if ( mbWelcome.isVisible() )
							{	// Welcome message box.
								mbWelcome.hide();
								PlayerController.getPlayer( 0 ).setNewPlayer( false );
							}
							else if ( mbGameEnd.isVisible() )
							{	// End game message box.
								mbGameEnd.hide();
							}
							else
							{
								switch ( levelSelectState )
								{
									case SelectState.None:
									{	// Start mpving around the world.
										// A locked level ignores the press; the unlock hint was
										// already shown when the selection moved onto it.
										bool bLevelIsUnlocked = false;
										if ( GameMenu.bSinglePlayer )
										{
											bLevelIsUnlocked = PlayerController.getPlayer( 0 ).getCareerData().bLevelUnlocked[ GameSettings.iSelectedLevel ];
										}
										else
										{
											bLevelIsUnlocked = PlayerController.getPlayer( 0 ).getCoopData().bLevelUnlocked[ GameSettings.iSelectedLevel ];
										}

										// Check if the level is unlocked.
										if ( bLevelIsUnlocked )
										{
											levelSelectState = SelectState.MoveRound;
										}
										break;
									}
									case SelectState.In:
									{	// Play the game.
										// Starts play with Menu as the previous state. update
										// checks for InGame as the previous state when the player
										// later comes back here.
										StateManager.setCurrentState( GameState.InGame );
										StateManager.setPreviousState( GameState.Menu );
										break;
									}
									default:
										break;
								}
							}
						}
					}

					// Browsing is allowed only in None with no panel and no welcome box shown.
					if ( !bShowLevelInfo && levelSelectState == SelectState.None && !mbWelcome.isVisible() )
					{	// Move between the levels.
						// && binds tighter than ||, so the stick must pass 0.4 and wait out the
						// input delay. A d-pad press skips the delay but still resets the timer.
						if ( GamePadManager.getLeftStickX( (PlayerIndex)i ) < -0.4f && fInputTimer >= fInputDelay || GamePadManager.dPadLeftPressed( (PlayerIndex)i ) )
						{
							fInputTimer = 0;
							if ( GameSettings.iSelectedLevel > 1 )
							{
								GameSettings.iSelectedLevel--;
								DrizzleGame.soundBank.PlayCue( "Moving" );
								sLevelPreview.initialise( ContentLoader.getTexture( "MenuStory" + ( (LevelName)GameSettings.iSelectedLevel ).ToString() + "Preview" ) );

								bool bLevelUnlocked = false;
								string sGrade;
								if ( GameMenu.bSinglePlayer )
								{
									sGrade = PlayerController.getPlayer( 0 ).getCareerData().sLevelGrades[ GameSettings.iSelectedLevel ];
									bLevelUnlocked = PlayerController.getPlayer( 0 ).getCareerData().bLevelUnlocked[ GameSettings.iSelectedLevel ];
								}
								else
								{
									sGrade = PlayerController.getPlayer( 0 ).getCoopData().sLevelGrades[ GameSettings.iSelectedLevel ];
									bLevelUnlocked = PlayerController.getPlayer( 0 ).getCoopData().bLevelUnlocked[ GameSettings.iSelectedLevel ];
								}

								if ( !bLevelUnlocked )
								{
									// The hint names the level before the locked one. Moving onto
									// locked level 4 formats it with "3".
									mbLevelUnlock.setText( String.Format( Strings.StoryGradeUnlock, ( GameSettings.iSelectedLevel - 1 ).ToString() ), "", "" );
									mbLevelUnlock.show();
								}
								else
								{
									mbLevelUnlock.hide();
								}

								switch ( sGrade )
								{
									case "A":
										this.sLevelGrade.initialise( ContentLoader.getTexture( "GradeA" ) );
										break;
									case "B":
										this.sLevelGrade.initialise( ContentLoader.getTexture( "GradeB" ) );
										break;
									case "C":
										this.sLevelGrade.initialise( ContentLoader.getTexture( "GradeC" ) );
										break;
									case "D":
										this.sLevelGrade.initialise( ContentLoader.getTexture( "GradeD" ) );
										break;
									case "F":
										this.sLevelGrade.initialise( ContentLoader.getTexture( "GradeF" ) );
										break;
									default:
										this.sLevelGrade.initialise( ContentLoader.getTexture( "pixel" ) );
										break;
								}
							}
						}
						if ( GamePadManager.getLeftStickX( (PlayerIndex)i ) > 0.4f && fInputTimer >= fInputDelay || GamePadManager.dPadRightPressed( (PlayerIndex)i ))
						{
							fInputTimer = 0;
							bool bLevelUnlocked = false;
							// Stops at the number of icons, so the selection stays within 1 to 6.
							if ( GameSettings.iSelectedLevel < sLevelIcons.Length )
							{
								GameSettings.iSelectedLevel++;
								DrizzleGame.soundBank.PlayCue( "Moving" );

								if ( GameMenu.bSinglePlayer )
								{
									bLevelUnlocked = PlayerController.getPlayer( 0 ).getCareerData().bLevelUnlocked[ GameSettings.iSelectedLevel ];
								}
								else
								{
									bLevelUnlocked = PlayerController.getPlayer( 0 ).getCoopData().bLevelUnlocked[ GameSettings.iSelectedLevel ];
								}

								if ( !bLevelUnlocked )
								{
									mbLevelUnlock.setText( String.Format( Strings.StoryGradeUnlock, ( GameSettings.iSelectedLevel - 1 ).ToString() ), "", "" );
									mbLevelUnlock.show();
								}
								else
								{
									mbLevelUnlock.hide();
								}

								sLevelPreview.initialise( ContentLoader.getTexture( "MenuStory" + ( (LevelName)GameSettings.iSelectedLevel ).ToString() + "Preview" ) );

								string sGrade;
								if ( GameMenu.bSinglePlayer )
								{
									sGrade = PlayerController.getPlayer( 0 ).getCareerData().sLevelGrades[ GameSettings.iSelectedLevel ];
								}
								else
								{
									sGrade = PlayerController.getPlayer( 0 ).getCoopData().sLevelGrades[ GameSettings.iSelectedLevel ];
								}

								switch ( sGrade )
								{
									case "A":
										sLevelGrade.initialise( ContentLoader.getTexture( "GradeA" ) );
										break;
									case "B":
										sLevelGrade.initialise( ContentLoader.getTexture( "GradeB" ) );
										break;
									case "C":
										sLevelGrade.initialise( ContentLoader.getTexture( "GradeC" ) );
										break;
									case "D":
										sLevelGrade.initialise( ContentLoader.getTexture( "GradeD" ) );
										break;
									case "F":
										sLevelGrade.initialise( ContentLoader.getTexture( "GradeF" ) );
										break;
									default:
										sLevelGrade.initialise( ContentLoader.getTexture( "pixel" ) );
										break;
								}
							}
						}
					}
				}
			}
		}

		public void render()
		{
			// The orbit camera serves None and MoveRound; the fly camera serves every state from
			// MoveIn through MoveOut.
			BaseCamera eCamera = new BaseCamera();
			switch ( levelSelectState )
			{
				case SelectState.None:
				case SelectState.MoveRound:
					eCamera = camera;
					break;
				case SelectState.MoveIn:
				case SelectState.In:
				case SelectState.MoveOut:
					eCamera = flytoCamera;
					break;
				default:
					break;
			}
			// Sprite drawing can leave depth testing off, so it is restored before the 3D pass.
			GameHelper.getDevice().DepthStencilState = DepthStencilState.Default;

			mSky.render( GameHelper.getDevice(), eCamera );

			// These parameter names must match the ones declared by the loaded shader. The inverse
			// world matrix and camera position are computed each frame because the camera moves.
			globeEffect.Parameters["World"].SetValue( mGlobe.getWorld() );
			globeEffect.Parameters["View"].SetValue( eCamera.getView() );
			globeEffect.Parameters["Projection"].SetValue( eCamera.getProjection() );
			globeEffect.Parameters["WorldIMatrix"].SetValue( Matrix.Invert( mGlobe.getWorld() ) );
			globeEffect.Parameters["camPosition"].SetValue( eCamera.getPosition() );

			globeEffect.Parameters["lightPos"].SetValue( new Vector4( 600, 80, 0, 1f ) );
			globeEffect.Parameters["lightColor"].SetValue( new Vector4( 1f, 1f, 1f, 1f ) );
			globeEffect.Parameters["ambiColor"].SetValue( new Vector4( 0.2f, 0.2f, 0.2f, 1f ) );
			globeEffect.Parameters["specularColour"].SetValue( new Vector4( 1, 1, 1, 1 ) );
			globeEffect.Parameters["specularIntensity"].SetValue( 1f );
			globeEffect.Parameters["fresnelColour"].SetValue( new Vector4( 0, .3f, .5f, 1 ) );
			globeEffect.Parameters["fresnelAmount"].SetValue( 8f );
			globeEffect.Parameters["diffuseTexture"].SetValue( worldTexture );
			globeEffect.Parameters["normalMap"].SetValue( worldNormal );
			globeEffect.Parameters["specularMap"].SetValue( worldSpecular );

			mGlobe.render( globeEffect );
			for ( int i = 0; i < mFactories.Length; i++ )
			{
				mFactories[ i ].render( GameHelper.getDevice(), eCamera );
			}
			// Particles are drawn after the solid meshes. All 2D sprites come next, so later ones,
			// including the message boxes, appear on top.
			ParticleManager.render( eCamera );

			sBar.render( DrizzleGame.spriteBatch );
			sLevelHighlight.render( DrizzleGame.spriteBatch );
			for ( int i = 0; i < sLevelIcons.Length; i++ )
			{
				sLevelIcons[ i ].render( DrizzleGame.spriteBatch );
			}
			sTitle.render( DrizzleGame.spriteBatch );
			ExString.render( DrizzleGame.spriteBatch, DrizzleGame.sFont, Color.SkyBlue, new Vector2( GameHelper.getScreenWidth() / 2, GameHelper.MarginTop + 4 ), StringAlignment.Center, true, Strings.Story );

			if ( bShowLevelInfo )
			{
				sLevelDescription.render( DrizzleGame.spriteBatch );
				sLevelPreview.render( DrizzleGame.spriteBatch );
				sLevelGrade.render( DrizzleGame.spriteBatch );
				sLevelName.renderFull( DrizzleGame.spriteBatch );
				sLevelRequirement.renderFull( DrizzleGame.spriteBatch );
			}

			sBackLabel.renderFull( DrizzleGame.spriteBatch );

			// Continue label
			switch ( levelSelectState )
			{
				case SelectState.None:
				case SelectState.MoveOut:
					sContinueLabel.renderFull( DrizzleGame.spriteBatch );
					break;
				case SelectState.In:
					sPlayLabel.renderFull( DrizzleGame.spriteBatch );
					break;
				default:
					break;
			}

			mbLevelUnlock.render();
			mbWelcome.render();
			mbGameEnd.render();
			// The character sprite appears only with the welcome or end-game box and is drawn over
			// it.
			if ( mbWelcome.isVisible() || mbGameEnd.isVisible() )
			{
				sHippy.render( DrizzleGame.spriteBatch );
			}

			// Trial mode
			if ( Guide.IsTrialMode )
			{	// Buy Now.
				sBuyNowLabel.renderFull( DrizzleGame.spriteBatch );
			}
		}
	}
}
