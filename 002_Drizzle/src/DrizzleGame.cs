/*
 * Top-level XNA game class that creates every screen and steps them through a state machine kept
 * in StateManager as a current and a previous state. The constructor sets up audio and the screen
 * objects and starts in LanguageSelection. Initialize calls InitialiseLoading, which only
 * registers asset paths with SynoRel.ContentLoader. LoadContent synchronously loads the few assets
 * the language and loading screens need. Once a language is picked, Update starts a background
 * thread running loadAssets, which loads everything registered and sets bContentLoaded. Update and
 * Draw then dispatch on the current state, often using the previous state as a one-shot flag so
 * that initialise or save work runs once per transition.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

using System.Threading;

namespace Drizzle_Xbox_360
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class DrizzleGame : Game
    {
        /// <summary>
        /// Public static, so other classes can read or set it; starts at GameState.InGame.
        /// </summary>
        public static GameState loadingReturnState = GameState.InGame;

        /// <summary>
        /// Created in the constructor and used to choose the back-buffer size and to reach the
        /// graphics device in LoadContent and Draw.
        /// </summary>
        GraphicsDeviceManager graphics;
        /// <summary>
        /// Shared batch that other classes draw through, such as Level.render via
        /// DrizzleGame.spriteBatch; it is null until LoadContent runs.
        /// </summary>
        public static SpriteBatch spriteBatch;
        /// <summary>
        /// Fonts are static so Level and other screens can reach them (Level uses sFont for its HUD
        /// labels); both are loaded in LoadContent, before any screen renders text.
        /// </summary>
        public static SpriteFont sFont;
        public static SpriteFont sLargeFont;

        /// <summary>
        /// Screen objects are built in the constructor, but most are only initialised in loadAssets
        /// (intro, main menu, pause menu) or LoadContent (langScreen), so none of them may be
        /// updated before that point.
        /// </summary>
        GamePlay gpGame;
        GameMenu mainMenu;
        PauseMenu pauseMenu;
        Intro introScreen;
        menuResults resultScreen;

        Texture2D safeZone;

        /// <summary>
        /// The only screen initialised in LoadContent, because it runs before the background load
        /// has produced any other content.
        /// </summary>
        LanguageSelection langScreen;

        /// <summary>
        /// Started at most once, from the Loading case of Update; showing the loading screen at the
        /// same time keeps later frames from starting a second thread.
        /// </summary>
        Thread loadingThread;
        /// <summary>
        /// Replaced in loadAssets by a box built with the error texture and fixed sign-in text;
        /// while it is visible, Update only watches for A presses.
        /// </summary>
        MessageBox mbSignInError = new MessageBox();
        /// <summary>
        /// Static so the static show* methods can reach it without a game instance; like the
        /// sign-in box, loadAssets replaces it with an initialised instance.
        /// </summary>
        static MessageBox mbDeviceError = new MessageBox();

        /// <summary>
        /// Set to true only as the last step of loadAssets on the loading thread; it gates Notice,
        /// Achievement, particle, tooltip and message updates and rendering, whose objects are set
        /// up in loadAssets.
        /// </summary>
        bool bContentLoaded;
        /// <summary>
        /// Set when play returns to the menu and cleared after the high-score save is issued or
        /// when no players remain, so each return to the menu triggers at most one save.
        /// </summary>
        bool bSaveScores;

        /// <summary>
        /// Audio objects are static so other classes can play cues, such as Level using
        /// DrizzleGame.soundBank.PlayCue for "Deny" and "acid burn".
        /// </summary>
        public static AudioEngine audioEngine;
        public static WaveBank waveBank;
        public static SoundBank soundBank;

        /// <summary>
        /// The GameTime of the latest Update, stored at the start of every frame for classes that
        /// have no direct access to it.
        /// </summary>
        public static GameTime time;

        /// <summary>
        /// Constructor: it sets up graphics, gamer services, audio and every screen object, and
        /// sets the first state; nothing graphic is loaded yet.
        /// </summary>
        public DrizzleGame()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            // Adds the gamer services component, which the Guide and Gamer.SignedInGamers checks
            // in Update and validatePlayers need.
            Components.Add(new GamerServicesComponent(this));

            // AUDIO
            audioEngine = new AudioEngine("Content\\DrizzleXACT.xgs");
            // The wave and sound banks are built from the audio engine created just above, so the
            // engine must exist first; UnloadContent disposes them in the reverse order.
            waveBank = new WaveBank(audioEngine, "Content\\DrizzleWB.xwb");
            soundBank = new SoundBank(audioEngine, "Content\\DrizzleSB.xsb");

            // GAME
            gpGame = new GamePlay();
            // These constructors only create the objects; textures and state come later through
            // their initialise calls.
            mainMenu = new GameMenu();
            introScreen = new Intro();
            resultScreen = new menuResults();
            pauseMenu = new PauseMenu();
            langScreen = new LanguageSelection();

            // Current and previous are both set to LanguageSelection, so the first frame shows the
            // language screen and no "came back from play" checks in Update can match.
            StateManager.setCurrentState(GameState.LanguageSelection);
            StateManager.setPreviousState(GameState.LanguageSelection);

            // Raises the "Default" audio category to 1.75 times its base volume for all cues
            // played through it.
            audioEngine.GetCategory("Default").SetVolume(1.75f);

            // Requests a 1280x720 back buffer; the HUD offsets in Level and the centring maths in
            // loadAssets are worked out from the screen size GameHelper reports.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Runs InitialiseLoading before base.Initialize. In XNA, base.Initialize calls
            // LoadContent, so every asset is registered with ContentLoader before any loading
            // starts. The registered assets are loaded later, off the main thread, in loadAssets.
            InitialiseLoading();
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // Only what the language and loading screens need is loaded here, on the main thread;
            // the rest of the content waits for loadAssets on the loading thread.
            sFont = Content.Load<SpriteFont>("font");
            sLargeFont = Content.Load<SpriteFont>("largeFont");

            // Hands the content manager and graphics device to SynoRel.GameHelper before any of
            // the screen initialisation below runs.
            SynoRel.GameHelper.setContentManager(Content);
            SynoRel.GameHelper.setDevice(graphics.GraphicsDevice);

            // Links each pad-button texture to a token such as {a}, which strings can embed;
            // loadAssets uses "{a} Return To Menu" in the sign-in error box.
            SynoRel.ExString.addButton(Content.Load<Texture2D>("Sprites\\HUD\\PadButtonX"), "{x}");
            SynoRel.ExString.addButton(Content.Load<Texture2D>("Sprites\\HUD\\PadButtonY"), "{y}");
            SynoRel.ExString.addButton(Content.Load<Texture2D>("Sprites\\HUD\\PadButtonA"), "{a}");
            SynoRel.ExString.addButton(Content.Load<Texture2D>("Sprites\\HUD\\PadButtonB"), "{b}");
            SynoRel.ExString.addButton(Content.Load<Texture2D>("Sprites\\HUD\\PadLeftTrigger"), "{lt}");
            SynoRel.ExString.addButton(Content.Load<Texture2D>("Sprites\\HUD\\PadRightTrigger"), "{rt}");
            SynoRel.ExString.addButton(Content.Load<Texture2D>("Sprites\\HUD\\PadStart"), "{start}");

            // Sets up the loading screen and hides it; the Loading case of Update uses its
            // visibility as the flag that the loading thread has already started.
            LoadingScreen.initialise();
            LoadingScreen.setVisible(false);
            langScreen.initialise();
            safeZone = Content.Load<Texture2D>(@"Sprites\SafeZone");
        }

        /// <summary>
        /// Registers every asset as a path and lookup-key pair with SynoRel.ContentLoader, without
        /// loading anything. ContentLoader.load in loadAssets does the loading, and callers then
        /// fetch items by key, for example "MessageBoxError" in loadAssets or "Level1-Layer0" in
        /// Level.loadLevel. A key used with getTexture, getExTexture or getXML must be registered
        /// here under the matching kind.
        /// </summary>
        public void InitialiseLoading()
        {
            // SHADERS
            SynoRel.ContentLoader.addShader(@"Shaders\SpecularNormal", "SpecularNormal");
            // Shaders are registered under their own keys; the shown code does not fetch them by
            // name.
            SynoRel.ContentLoader.addShader(@"Shaders\refraction", "Refraction");

            // MENU
            SynoRel.ContentLoader.addModel(@"Meshes\WorldMap\Factory", "WorldFactory");
            SynoRel.ContentLoader.addModel(@"Meshes\WorldMap\godzilla", "WorldGodzilla");
            SynoRel.ContentLoader.addModel(@"Meshes\WorldMap\skysphere", "WorldSkySphere");
            SynoRel.ContentLoader.addModel(@"Meshes\WorldMap\World", "WorldGlobe");

            SynoRel.ContentLoader.addTexture(@"Sprites\textbox", "SpeechBubbleSmall");
            SynoRel.ContentLoader.addTexture(@"Sprites\textbox2", "SpeechBubbleLarge");

            // MENU - Intro
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\SolbeVel", "IntroSolbeVel");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\SysaTor", "IntroXna");
            
            //MENU - BUTTONS
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\button", "MenuButton");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\buttonselect", "MenuButtonSelected");

            // MENU - Grades
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Story\A", "GradeA");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Story\B", "GradeB");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Story\C", "GradeC");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Story\D", "GradeD");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Story\F", "GradeF");

            // MENU - Main
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Main\drizzleword", "DrizzleLogo");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Main\MainLayer1", "MainMenuBackground");

            // MENU - Profile Selection
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\ProfileSelection\co-opbar", "MenuProfileTitle");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\ProfileSelection\frame", "MenuProfileBG");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\ProfileSelection\hand", "MenuProfileHand");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\ProfileSelection\harvey", "MenuProfileHarvey");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\ProfileSelection\PlayerPanelBG", "MenuProfilePlayerPanel");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\ProfileSelection\PlayerPanelBGHighlight", "MenuProfilePlayerPanelHighlight");

            // MENU - Profile Detail
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\ProfileDetail\panal", "MenuProfileDetailBG");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\ProfileDetail\frame", "MenuProfileDetailIconBG");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\ProfileDetail\hav", "MenuProfileDetailHarvey");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\ProfileDetail\health", "MenuProfileDetailMedic");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\ProfileDetail\fly", "MenuProfileDetailFlying");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\ProfileDetail\tec", "MenuProfileDetailShield");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\ProfileDetail\uk", "MenuProfileDetailEngland");

            // MENU - Story
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Story\baselevel", "MenuStoryBase");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Story\levelhighlighted", "MenuStoryLevelHighlight");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Story\levelselectbar", "MenuStoryTitle");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Story\lockedlevel", "MenuStoryLocked");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Story\pole", "MenuStoryPole");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Story\statpad", "MenuStoryDetailBG");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Story\hippystory", "MenuStoryHippy");

            SynoRel.ContentLoader.addTexture(@"Meshes\WorldMap\world map", "MenuStoryGlobeTexture");
            SynoRel.ContentLoader.addTexture(@"Meshes\WorldMap\WorldMap-Normal", "MenuStoryGlobeNormal");
            SynoRel.ContentLoader.addTexture(@"Meshes\WorldMap\WorldMap-Specular", "MenuStoryGlobeSpecular");

            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Story\uklarge", "MenuStoryEnglandPreview");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Story\francelarge", "MenuStoryFrancePreview");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Story\canadalarge", "MenuStoryCanadaPreview");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Story\texaslarge", "MenuStoryTexasPreview");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Story\africalarge", "MenuStoryAfricaPreview");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Story\japanlarge", "MenuStoryJapanPreview");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Story\uksmall", "MenuStoryEnglandIcon");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Story\francesmall", "MenuStoryFranceIcon");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Story\canadasmall", "MenuStoryCanadaIcon");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Story\texassmall", "MenuStoryTexasIcon");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Story\africasmall", "MenuStoryAfricaIcon");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Story\japansmall", "MenuStoryJapanIcon");

            // MENU - Results Screen
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\ResultsScreen\scoreboard", "MenuResultsBG");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\ResultsScreen\gameover", "MenuResultsGameOver");

            // MENU - Credits
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Credits\bag", "HarveyBag");

            // MENU - Controls
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Controls\controlbackground", "MenuControlsBG");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Controls\controlrefharvey", "MenuControlsHarvey");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Controls\handcontrol", "MenuControlsHand");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Controls\hand", "MenuControlsHandIcon");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Controls\harvey", "MenuControlsHarveyIcon");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Controls\select", "MenuControlsSelection");

            // MENU - HOW TO PLAY
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\HowToPlay\background", "MenuHowToPlayBG");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\HowToPlay\doors", "MenuHowToPlayDoors");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\HowToPlay\highlight", "MenuHowToPlayHighlight");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\HowToPlay\9", "MenuHowToPlayLast");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\HowToPlay\hand\1", "MenuHowToPlayHand1");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\HowToPlay\hand\2", "MenuHowToPlayHand2");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\HowToPlay\hand\3", "MenuHowToPlayHand3");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\HowToPlay\hand\4", "MenuHowToPlayHand4");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\HowToPlay\hand\5", "MenuHowToPlayHand5");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\HowToPlay\hand\6", "MenuHowToPlayHand6");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\HowToPlay\hand\7", "MenuHowToPlayHand7");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\HowToPlay\hand\8", "MenuHowToPlayHand8");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\HowToPlay\harvey\1", "MenuHowToPlayHarvey1");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\HowToPlay\harvey\2", "MenuHowToPlayHarvey2");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\HowToPlay\harvey\3", "MenuHowToPlayHarvey3");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\HowToPlay\harvey\4", "MenuHowToPlayHarvey4");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\HowToPlay\harvey\5", "MenuHowToPlayHarvey5");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\HowToPlay\harvey\6", "MenuHowToPlayHarvey6");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\HowToPlay\harvey\7", "MenuHowToPlayHarvey7");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\HowToPlay\harvey\8", "MenuHowToPlayHarvey8");

            // MENU - OPTIONS

            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Options\Audio", "MenuOptionsAudio");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Options\Music", "MenuOptionsMusic");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Options\vibration", "MenuOptionsVibration");

            // MENU - AWARDS

            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Awards\Background", "MenuAwardsBG");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Awards\locked2", "MenuAwardsLocked");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Awards\Pointer", "MenuAwardsPointer");

            // MENU - UPGRADE

            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\UpgradeScreen\upgradebackground", "MenuUpgradeBG");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\UpgradeScreen\levelselectbar", "MenuUpgradeTitle");

            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\UpgradeScreen\upgradeboardexp", "MenuUpgradeHarveyBG");

            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\UpgradeScreen\upgradedot", "MenuUpgradeHarveyDotFilled");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\UpgradeScreen\upgradedotgreen", "MenuUpgradeHarveyDotNew");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\UpgradeScreen\upgradedotwhite", "MenuUpgradeHarveyDot");

            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\UpgradeScreen\harvy", "MenuUpgradeHarvey");

            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\UpgradeScreen\negbutton", "MenuUpgradeHarveyMinus");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\UpgradeScreen\negbuttonpress", "MenuUpgradeHarveyMinusPressed");

            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\UpgradeScreen\plusbutton", "MenuUpgradeHarveyPlus");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\UpgradeScreen\plusbuttonpress", "MenuUpgradeHarveyPlusPressed");

            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\UpgradeScreen\meter", "MenuUpgradeHarveyExpBar");

            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\UpgradeScreen\upgradeboard", "MenuUpgradeRobotBG");

            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\UpgradeScreen\techy", "MenuUpgradeShield");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\UpgradeScreen\roger", "MenuUpgradeFlying");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\UpgradeScreen\medic", "MenuUpgradeMedic");

            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\UpgradeScreen\healthsilo", "MenuUpgradeMedicLocked");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\UpgradeScreen\techsilo", "MenuUpgradeShieldLocked");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\UpgradeScreen\flysilo", "MenuUpgradeRogerLocked");

            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\UpgradeScreen\hippyguy", "MenuUpgradeHippy");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\UpgradeScreen\speechbubble", "MenuUpgradeHippySpeechBubble");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\UpgradeScreen\hippyguyopen", "MenuUpgradeHippyMouthOpen");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\UpgradeScreen\hippyguysmile", "MenuUpgradeHippyMouthClosed");

            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\UpgradeScreen\upgradebar", "UpgradeButton");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\UpgradeScreen\upgradebarpress", "UpgradeButtonPressed");

            // MENU - HIGHSCORES

            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\Highscores\Panel", "MenuHighscoresBG");

            // PAD INDICATOR
            SynoRel.ContentLoader.addTexture(@"Sprites\PadIndicator\center", "PadIndicatorCenter");
            SynoRel.ContentLoader.addTexture(@"Sprites\PadIndicator\p1", "PadIndicatorP1");
            SynoRel.ContentLoader.addTexture(@"Sprites\PadIndicator\p1-on", "PadIndicatorP1On");
            SynoRel.ContentLoader.addTexture(@"Sprites\PadIndicator\p2", "PadIndicatorP2");
            SynoRel.ContentLoader.addTexture(@"Sprites\PadIndicator\p2-on", "PadIndicatorP2On");
            SynoRel.ContentLoader.addTexture(@"Sprites\PadIndicator\p3", "PadIndicatorP3");
            SynoRel.ContentLoader.addTexture(@"Sprites\PadIndicator\p3-on", "PadIndicatorP3On");
            SynoRel.ContentLoader.addTexture(@"Sprites\PadIndicator\p4", "PadIndicatorP4");
            SynoRel.ContentLoader.addTexture(@"Sprites\PadIndicator\p4-on", "PadIndicatorP4On");

            // HUD
            SynoRel.ContentLoader.addTexture(@"Sprites\HUD\PadLeftShoulder", "PadLeftShoulder");
            SynoRel.ContentLoader.addTexture(@"Sprites\HUD\PadRightShoulder", "PadRightShoulder");

            // Awards
            SynoRel.ContentLoader.addTexture(@"Sprites\Awards\firstfull", "AwardFirstFull");
            SynoRel.ContentLoader.addTexture(@"Sprites\Awards\Rainbow", "AwardRainbow");
            SynoRel.ContentLoader.addTexture(@"Sprites\Awards\2smagic", "AwardTwosMagic");
            SynoRel.ContentLoader.addTexture(@"Sprites\Awards\5alive", "AwardFiveAlive");
            SynoRel.ContentLoader.addTexture(@"Sprites\Awards\ProPlayer", "AwardProPlayer");
            SynoRel.ContentLoader.addTexture(@"Sprites\Awards\aup", "AwardAUp");
            SynoRel.ContentLoader.addTexture(@"Sprites\Awards\Grades Matter", "AwardGradesMatter");
            SynoRel.ContentLoader.addTexture(@"Sprites\Awards\gradetastic", "AwardGradeTastic");
            SynoRel.ContentLoader.addTexture(@"Sprites\Awards\Bronze drop", "AwardBronzeDrop");
            SynoRel.ContentLoader.addTexture(@"Sprites\Awards\Silver drop", "AwardSilverDrop");
            SynoRel.ContentLoader.addTexture(@"Sprites\Awards\gold drop", "AwardGoldDrop");
            SynoRel.ContentLoader.addTexture(@"Sprites\Awards\Not a drop", "AwardNotADrop");
            SynoRel.ContentLoader.addTexture(@"Sprites\Awards\Nooby", "AwardNooby");
            SynoRel.ContentLoader.addTexture(@"Sprites\Awards\Robo", "AwardRobo");
            SynoRel.ContentLoader.addTexture(@"Sprites\Awards\Master", "AwardMaster");
            SynoRel.ContentLoader.addTexture(@"Sprites\Awards\Nurturer", "AwardNurturer");
            SynoRel.ContentLoader.addTexture(@"Sprites\Awards\Gardener", "AwardGardener");
            SynoRel.ContentLoader.addTexture(@"Sprites\Awards\Forester", "AwardForester");
            SynoRel.ContentLoader.addTexture(@"Sprites\Awards\yoink", "AwardYoink");
            SynoRel.ContentLoader.addTexture(@"Sprites\Awards\starplayer", "AwardStarPlayer");
            SynoRel.ContentLoader.addTexture(@"Sprites\Awards\therethere", "AwardThereThere");

            // HUD
            SynoRel.ContentLoader.addTexture(@"Sprites\HUD\EcoBar", "HudEcoBar");
            SynoRel.ContentLoader.addTexture(@"Sprites\HUD\ecopointer", "HudEcoPointer");
            SynoRel.ContentLoader.addTexture(@"Sprites\HUD\Hud", "HudBG");

            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\MessageBox\Error", "MessageBoxError");
            SynoRel.ContentLoader.addTexture(@"Sprites\Menu\MessageBox\Notify", "MessageBoxNotify");

            // HUD - HARVY
            SynoRel.ContentLoader.addTexture(@"Sprites\HUD\Harvy\x", "HudHarvyX");
            SynoRel.ContentLoader.addTexture(@"Sprites\HUD\Harvy\y", "HudHarvyY");
            SynoRel.ContentLoader.addTexture(@"Sprites\HUD\Harvy\b", "HudHarvyB");

            SynoRel.ContentLoader.addTexture(@"Sprites\HUD\Harvy\bar", "HudHarvyBar");
            SynoRel.ContentLoader.addTexture(@"Sprites\HUD\Harvy\disabled", "HudHarvyDisabled");
            SynoRel.ContentLoader.addTexture(@"Sprites\HUD\Harvy\overlay", "HudHarvyOverlay");
            SynoRel.ContentLoader.addTexture(@"Sprites\HUD\Harvy\background", "HudHarvyBackground");

            SynoRel.ContentLoader.addTexture(@"Sprites\RobotPortraits\WomenBot", "PortraitWomen");

            // TEXTURES - GAME
            SynoRel.ContentLoader.addTexture(@"Sprites\Game\seed", "TreeSeed");
            SynoRel.ContentLoader.addTexture(@"Sprites\Game\warning1", "WarningIcon");

            SynoRel.ContentLoader.addTexture(@"Sprites\Game\Animals\BunStrip", "AnimalRabbit");
            SynoRel.ContentLoader.addTexture(@"Sprites\Game\Animals\EleStrip", "AnimalElephant");
            SynoRel.ContentLoader.addTexture(@"Sprites\Game\Animals\SheepStrip", "AnimalSheep");

            SynoRel.ContentLoader.addTexture(@"Sprites\Game\Countdown\1", "Countdown1");
            SynoRel.ContentLoader.addTexture(@"Sprites\Game\Countdown\2", "Countdown2");
            SynoRel.ContentLoader.addTexture(@"Sprites\Game\Countdown\3", "Countdown3");
            SynoRel.ContentLoader.addTexture(@"Sprites\Game\Countdown\go", "CountdownGo");

            SynoRel.ContentLoader.addTexture(@"Sprites\Game\Sky\cloud", "SkyCloud");
            SynoRel.ContentLoader.addTexture(@"Sprites\Game\Sky\gradient", "SkyBG");
            SynoRel.ContentLoader.addTexture(@"Sprites\Game\Sky\star", "SkyStar");
            SynoRel.ContentLoader.addTexture(@"Sprites\Game\Sky\sun", "SkySun");

            SynoRel.ContentLoader.addTexture(@"Sprites\Game\BotLeft", "HudLeftDeposit");
            SynoRel.ContentLoader.addTexture(@"Sprites\Game\BotRight", "HudRightDeposit");
            SynoRel.ContentLoader.addTexture(@"Sprites\Game\DepositLeftGreen", "HudDepositGreen");
            SynoRel.ContentLoader.addTexture(@"Sprites\Game\DepositLeftYellow", "HudDepositYellow");
            SynoRel.ContentLoader.addTexture(@"Sprites\Game\DepositRightBlue", "HudDepositBlue");
            SynoRel.ContentLoader.addTexture(@"Sprites\Game\DepositRightRed", "HudDepositRed");

            SynoRel.ContentLoader.addTexture(@"Sprites\Game\bucketfillingblue", "BucketFillBlue");
            SynoRel.ContentLoader.addTexture(@"Sprites\Game\bucketfillinggreen", "BucketFillGreen");
            SynoRel.ContentLoader.addTexture(@"Sprites\Game\bucketfillingred", "BucketFillRed");
            SynoRel.ContentLoader.addTexture(@"Sprites\Game\bucketfillingyellow", "BucketFillYellow");

            // These entries use addExTexture, so they must be fetched with getExTexture, as
            // Level.initialise does for BucketRed, BucketGreen, BucketYellow and BucketBlue. The
            // two flags are passed to ContentLoader unchanged.
            SynoRel.ContentLoader.addExTexture(@"Sprites\Game\Smallbucketblue", "BucketBlue", false, true);
            SynoRel.ContentLoader.addExTexture(@"Sprites\Game\Smallbucketgreen", "BucketGreen", false, true);
            SynoRel.ContentLoader.addExTexture(@"Sprites\Game\Smallbucketred", "BucketRed", false, true);
            SynoRel.ContentLoader.addExTexture(@"Sprites\Game\Smallbucketyellow", "BucketYellow", false, true);

            SynoRel.ContentLoader.addTexture(@"Sprites\Game\buckethealth", "BucketHealth");
            SynoRel.ContentLoader.addTexture(@"Sprites\Game\bucketglow", "BucketGlow");

            SynoRel.ContentLoader.addExTexture(@"Sprites\Game\Raindrop", "RainDrop", false, true);
            SynoRel.ContentLoader.addTexture(@"Sprites\Game\Raindropnormal", "RainDropNormal");

            SynoRel.ContentLoader.addExTexture(@"Sprites\Game\EnergyShield", "ShieldBG", false, true);
            SynoRel.ContentLoader.addTexture(@"Sprites\Game\shielddisplacement", "ShieldDisplacement");

            // These sprite sheets take two extra size values (84 x 84 here, 76, 96 and 68 for
            // others, 81 x 96 for trees) plus a flag. All are passed to ContentLoader unchanged
            // and must stay in step with the code that draws these textures.
            SynoRel.ContentLoader.addExTexture(@"Sprites\Game\FlyBotStrip", "RobotFlying", false, false, 84, 84, true);
            SynoRel.ContentLoader.addExTexture(@"Sprites\Game\robot", "RobotHarvey", false, false, 76, 76, true);
            SynoRel.ContentLoader.addExTexture(@"Sprites\Game\MedicStrip", "RobotMedic", false, false, 96, 96, true);
            SynoRel.ContentLoader.addExTexture(@"Sprites\Game\NerdStrip", "RobotShield", false, false, 96, 96, true);

            SynoRel.ContentLoader.addExTexture(@"Sprites\Game\PNGstripFlying", "RobotEvilFlying", false, false, 84, 84, true);
            SynoRel.ContentLoader.addExTexture(@"Sprites\Game\StripEvilHarvey", "RobotEvilHarvey", false, false, 96, 96, true);

            SynoRel.ContentLoader.addExTexture(@"Sprites\Game\hand", "Hand", false, false, 68, 68, true);

            // TEXTURES - LEVELDEFAULTS
            SynoRel.ContentLoader.addTexture(@"DefaultLevelAssets\bluecloud", "DefaultCloudBlue");
            SynoRel.ContentLoader.addTexture(@"DefaultLevelAssets\greencloud", "DefaultCloudGreen");
            SynoRel.ContentLoader.addTexture(@"DefaultLevelAssets\redcloud", "DefaultCloudRed");
            SynoRel.ContentLoader.addTexture(@"DefaultLevelAssets\yellowcloud", "DefaultCloudYellow");
            SynoRel.ContentLoader.addTexture(@"DefaultLevelAssets\factory", "DefaultFactory");
            // This is the fallback tree that Level.loadLevel uses when a level has no tree of its
            // own. It is registered with the same sizes and flags as the per-level trees, so the
            // two can be swapped.
            SynoRel.ContentLoader.addExTexture(@"DefaultLevelAssets\tree", "DefaultTree", false, false, 81, 96, true);

            // TEXTURES - PARTICLES
            SynoRel.ContentLoader.addTexture(@"Particles\Sprites\whitecloud", "particle-cloud");
            // The same smoke asset is registered twice, as "particle-smoke1" and "particle-smoke",
            // so code can use either key.
            SynoRel.ContentLoader.addTexture(@"Particles\Sprites\smoke", "particle-smoke1");
            SynoRel.ContentLoader.addTexture(@"Particles\Sprites\leveldone", "particle-levelDone");
            SynoRel.ContentLoader.addTexture(@"Particles\Sprites\levelup", "particle-levelup");
            SynoRel.ContentLoader.addTexture(@"Particles\Sprites\smoke", "particle-smoke");
            SynoRel.ContentLoader.addTexture(@"Particles\Sprites\maturity", "particle-maturity");
            SynoRel.ContentLoader.addTexture(@"Particles\Sprites\leaf", "particle-leaf");
            SynoRel.ContentLoader.addTexture(@"Particles\Sprites\firework1", "particle-firework1");
            SynoRel.ContentLoader.addTexture(@"Particles\Sprites\firework2", "particle-firework2");
            SynoRel.ContentLoader.addTexture(@"Particles\Sprites\firework3", "particle-firework3");
            SynoRel.ContentLoader.addTexture(@"Particles\Sprites\sizzle1", "particle-sizzle1");
            SynoRel.ContentLoader.addTexture(@"Particles\Sprites\sizzle2", "particle-sizzle2");
            SynoRel.ContentLoader.addTexture(@"Particles\Sprites\sizzle3", "particle-sizzle3");
            SynoRel.ContentLoader.addTexture(@"Particles\Sprites\dust", "particle-dust");
            SynoRel.ContentLoader.addTexture(@"Particles\Sprites\buckethover", "particle-bucketHover");
            SynoRel.ContentLoader.addTexture(@"Sprites\Game\pixle", "pixel");

            // Scans the level folders 1 to 6 (i runs while i < 7) and builds one
            // LevelContentSettings for each. The list index is the level number minus one, which
            // is how Level.loadLevel reads it.
            Level.levelContentSettings = new List<LevelContentSettings>();
            for (int i = 1; i < 7; i++)
            {
               LevelContentSettings lcs = new LevelContentSettings();
               // Probes layer0 up to layer199 and stops at the first missing file. For example, if
               // a level has layer0, layer1 and layer2 but no layer3, then lcs.layers becomes 3
               // and three layer textures are registered.
               for (int s = 0; s < 200; s++)
               {
                  // File.Exists needs the real built file, so it uses a forward-slash path with
                  // the .xnb extension. The ContentLoader keys below use content asset names,
                  // which have no extension.
                  if (System.IO.File.Exists("Content/Levels/" + i.ToString() + "/Assets/layer" + s.ToString() + ".xnb") == false)
                  {
                     lcs.layers = s;
                     break;
                  }
                  // The key has the form "Level<n>-Layer<s>", which must match the string
                  // Level.loadLevel builds when it fetches each layer.
                  SynoRel.ContentLoader.addTexture(@"Levels\" + i.ToString() + @"\Assets\layer" + s.ToString(), "Level" + i.ToString() + "-Layer" + s.ToString());
               }

               // Optional per-level cloud textures. Indices 0 to 3 of customClouds stand for blue,
               // green, red and yellow, the same order Level.loadLevel reads to choose a custom or
               // a default cloud.
               if (System.IO.File.Exists("Content/Levels/" + i.ToString() + @"/Assets/bluecloud.xnb") == true)
               {
                  SynoRel.ContentLoader.addTexture(@"Levels\" + i.ToString() + @"\Assets\bluecloud", "Level" + i.ToString() + "-CloudBlue");
                  lcs.customClouds[0] = true;
               }
               if (System.IO.File.Exists("Content/Levels/" + i.ToString() + @"/Assets/greencloud.xnb") == true)
               {
                  SynoRel.ContentLoader.addTexture(@"Levels\" + i.ToString() + @"\Assets\greencloud", "Level" + i.ToString() + "-CloudGreen");
                  lcs.customClouds[1] = true;
               }
               if (System.IO.File.Exists("Content/Levels/" + i.ToString() + @"/Assets/redcloud.xnb") == true)
               {
                  SynoRel.ContentLoader.addTexture(@"Levels\" + i.ToString() + @"\Assets\redcloud", "Level" + i.ToString() + "-CloudRed");
                  lcs.customClouds[2] = true;
               }
               if (System.IO.File.Exists("Content/Levels/" + i.ToString() + @"/Assets/yellowcloud.xnb") == true)
               {
                  SynoRel.ContentLoader.addTexture(@"Levels\" + i.ToString() + @"\Assets\yellowcloud", "Level" + i.ToString() + "-CloudYellow");
                  lcs.customClouds[3] = true;
               }
               // A per-level tree replaces DefaultTree only if the file exists. It is registered
               // with the same sizes and flags as the default, so Level can use either one.
               if (System.IO.File.Exists("Content/Levels/" + i.ToString() + @"/Assets/tree.xnb") == true)
               {
                  SynoRel.ContentLoader.addExTexture(@"Levels\" + i.ToString() + @"\Assets\tree", "Level" + i.ToString() + "-Tree", false, false, 81, 96, true);
                  lcs.customTree = true;
               }
               if (System.IO.File.Exists("Content/Levels/" + i.ToString() + @"/Assets/factory.xnb") == true)
               {
                  SynoRel.ContentLoader.addTexture(@"Levels\" + i.ToString() + @"\Assets\factory", "Level" + i.ToString() + "-Factory");
                  lcs.customFactory = true;
               }
               // Added only after every probe for this level has run, so each entry is complete
               // before Level can read it.
               Level.levelContentSettings.Add(lcs);

               // data.xml is registered for every level with no existence check and is
               // deserialised as LevelData under the key "Level<n>". Cloud and monster scripts are
               // optional and are registered only when their files exist.
               SynoRel.ContentLoader.addXML(@"Content/Levels/" + i.ToString() + @"/data.xml", "Level" + i.ToString(),
                  typeof(LevelData));
               if (System.IO.File.Exists("Content/Levels/" + i.ToString() + @"/clouddata.xml"))
               {
                  SynoRel.ContentLoader.addXML(@"Content/Levels/" + i.ToString() + @"/clouddata.xml", "Level" + i.ToString() + "-CloudData",
                     typeof(List<CloudData>));
               }
               if (System.IO.File.Exists("Content/Levels/" + i.ToString() + @"/monsterdata.xml"))
               {
                  SynoRel.ContentLoader.addXML(@"Content/Levels/" + i.ToString() + @"/monsterdata.xml", "Level" + i.ToString() + "-MonsterData",
                     typeof(List<MonsterData>));
               }
            }
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
            // Stops the music first. It then disposes the sound bank and wave bank before the
            // audio engine they were created from, the reverse of the order used in the
            // constructor.
            Music.shutDown();

            soundBank.Dispose();
            waveBank.Dispose();
            audioEngine.Dispose();
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Each frame runs in stages. First come blocking overlays (the Guide, profile saving,
            // and the two error boxes), each of which returns early. Then input is checked for the
            // current state, shared managers and audio are updated, and state-specific logic and
            // transitions run. Last, players are validated. base.Update is called on every exit
            // path so that the gamer services component keeps updating.
            time = gameTime;
            // GUIDE

            if (Guide.IsVisible == true)
            {
                // If the system Guide opens during play or the tutorial, the game pauses the music
                // and switches to Paused, saving the current state so the pause menu's Restart can
                // return to it. Menus are simply frozen while the Guide is open.
                if (StateManager.getCurrentState() == GameState.InGame || StateManager.getCurrentState() == GameState.Tutorial)
                {
                    Music.pause();
                    StateManager.setPreviousState(StateManager.getCurrentState());
                    StateManager.setCurrentState(GameState.Paused);
                }

                base.Update(gameTime);
                return;
            }

            // While a profile save is in progress, only the save itself, notices and achievements
            // move forward. Everything else, including input and gameplay, is held until the save
            // finishes.
            if (ProfileSave.isSaving() == true)
            {
                ProfileSave.update((float)gameTime.ElapsedGameTime.TotalSeconds);
                Notice.update((float)gameTime.ElapsedGameTime.TotalSeconds);
                Achievement.update((float)gameTime.ElapsedGameTime.TotalSeconds);

                base.Update(gameTime);
                return;
            }

            // An A press on any connected pad closes the sign-in error. It also sends the game to
            // the menu title and clears all players. Setting both current and previous to Menu
            // keeps the Menu case from running its reset-and-save step, because the previous state
            // is not a play state.
            if (mbSignInError.isVisible() == true)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (SynoRel.GamePadManager.isConnected((PlayerIndex)i) == true && SynoRel.GamePadManager.aButtonPressed((PlayerIndex)i) == true)
                    {
                        mbSignInError.hide();
                        StateManager.setCurrentState(GameState.Menu);
                        StateManager.setPreviousState(GameState.Menu);
                        GameMenu.state = GameMenuState.Title;
                        PlayerController.clear();
                    }
                }

                // The pad manager is still updated while the box blocks everything else, so button
                // presses keep registering on the following frames.
                SynoRel.GamePadManager.update((float)gameTime.ElapsedGameTime.TotalSeconds);
                
                base.Update(gameTime);
                return;
            }

            // Any connected pad's A press closes the device or profile error box. Unlike the
            // sign-in error, the state is not changed, so the game continues where it was.
            if (mbDeviceError.isVisible() == true)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (SynoRel.GamePadManager.isConnected((PlayerIndex)i) == true && SynoRel.GamePadManager.aButtonPressed((PlayerIndex)i) == true)
                    {
                        mbDeviceError.hide();
                    }
                }

                SynoRel.GamePadManager.update((float)gameTime.ElapsedGameTime.TotalSeconds);

                base.Update(gameTime);
                return;
            }

            // Notice and Achievement are only set up in loadAssets, so they wait until the loading
            // thread has finished.
            if(bContentLoaded == true)
            {
                Notice.update((float)gameTime.ElapsedGameTime.TotalSeconds);
                Achievement.update((float)gameTime.ElapsedGameTime.TotalSeconds);
            }


            // Update based on state
            switch (StateManager.getCurrentState())
            {
                // First pass: each state handles only its own input. The shared input managers are
                // updated after this switch, and state logic runs in the second switch further
                // down.
                case GameState.LanguageSelection:
                    langScreen.checkInput();
                    break;
                case GameState.Intro:
                    introScreen.checkInput();
                    break;
                case GameState.Menu:
                    mainMenu.checkInput();
                    break;
                case GameState.InGame:
                    gpGame.checkInput();
                    break;
                case GameState.Tutorial:
                    gpGame.checkInput();
                    break;
                case GameState.GameOver:
                    resultScreen.checkInput();
                    break;
                case GameState.Paused:
                    // The pause menu returns what the player chose. ResumeState.None leaves the
                    // game paused.
                    ResumeState result = pauseMenu.checkInput();
                    switch (result)
                    {
                        case ResumeState.None:
                            break;
                        // Setting previous to InGame makes the Menu case of the second switch,
                        // later in this same frame, reset the menus, the results screen and the
                        // level, and queue a high-score save.
                        case ResumeState.Menu:
                            StateManager.setCurrentState(GameState.Menu);
                            StateManager.setPreviousState(GameState.InGame);
                            break;
                        // Resets the level, then returns to the state saved when pausing (InGame
                        // or Tutorial). Setting previous to Menu makes that case call
                        // gpGame.initialise again later in this frame.
                        case ResumeState.Restart:
                            gpGame.resetLevel();
                            StateManager.setCurrentState(StateManager.getPreviousState());
                            StateManager.setPreviousState(GameState.Menu);
                            break;
                    }
                    break;
            }

            // Input managers, tooltips, the audio engine and music update once per frame, after
            // input checks and before the state logic.
            SynoRel.GamePadManager.update((float)gameTime.ElapsedGameTime.TotalSeconds);
            SynoRel.KeyboardManager.update();
            SynoRel.ToolTip.updateState((float)gameTime.ElapsedGameTime.TotalSeconds);

            audioEngine.Update();
            Music.update();

            // The particle system is set up in loadAssets, so it is skipped until loading has
            // finished.
            if (bContentLoaded == true)
            {    
                ParticleManager2D.update(gameTime);
            }

            // Second pass: per-state updates and state changes. Several cases compare the previous
            // state with their own so that setup runs only on the first frame after entering the
            // state, and then store their own state as previous.
            switch (StateManager.getCurrentState())
            {
                case GameState.LanguageSelection:
                    langScreen.update((float)gameTime.ElapsedGameTime.TotalSeconds);
                    // After a language is chosen the game moves to Loading. Previous stays
                    // LanguageSelection.
                    if (langScreen.isLanguageSelected() == true)
                    {
                        StateManager.setCurrentState(GameState.Loading);
                    }
                    break;
                case GameState.Intro:
                    introScreen.update((float)gameTime.ElapsedGameTime.TotalSeconds);
                    if (introScreen.isFinished() == true)
                    {
                        StateManager.setCurrentState(GameState.Menu);
                    }
                    break;

                // On the first Loading frame, content is not loaded and the loading screen is
                // hidden, so the thread starts and the screen is shown. On later frames the
                // visible screen stops a second start. When loadAssets sets bContentLoaded, the
                // screen is hidden and both states move to Intro.
                case GameState.Loading:
                    if (bContentLoaded == false)
                    {
                        if (LoadingScreen.isVisible() == false)
                        {
                            loadingThread = new Thread(new ThreadStart(loadAssets));
                            loadingThread.Start();
                            LoadingScreen.setVisible(true);
                        }
                    }
                    else
                    {
                        LoadingScreen.setVisible(false);
                        StateManager.setCurrentState(GameState.Intro);
                        StateManager.setPreviousState(GameState.Intro);
                    }
                    break;

                // A previous state of InGame, Tutorial, GameOver or Paused means the game has just
                // returned from play. The block resets the menus, the results screen and the
                // level, and flags a score save. It then sets previous to Menu so it runs only
                // once per return.
                case GameState.Menu:
                    // Check whether to save the score
                    if (StateManager.getPreviousState() == GameState.InGame
                     || StateManager.getPreviousState() == GameState.Tutorial
                     || StateManager.getPreviousState() == GameState.GameOver
                    || StateManager.getPreviousState() == GameState.Paused)
                    {
                        mainMenu.resetAllMenus();
                        resultScreen.reset();
                        gpGame.resetLevel();

                        bSaveScores = true;
                        StateManager.setPreviousState(GameState.Menu);
                    }

                    // With no players there is no storage device to save to, so the pending save
                    // is cancelled. This also ensures getPlayer(0) below is only called when a
                    // player exists.
                    if (PlayerController.getPlayerCount() == 0)
                    {
                        bSaveScores = false;
                    }

                    // If a profile save is already running, the high-score save waits; bSaveScores
                    // stays set and is tried again on a later Menu frame. Scores are saved to
                    // player 0's storage device.
                    if (bSaveScores == true && ProfileSave.isSaving() == false)
                    {
                        HighscoreDataManager.saveData(PlayerController.getPlayer(0).getStorageDevice());
                        bSaveScores = false;
                    }

                    mainMenu.update(gameTime);
                    break;

                // On the first frame after coming from the menu, the level is initialised and any
                // tooltip is hidden, and previous becomes InGame so this happens only once.
                // Resuming from Paused does not re-initialise, because previous is then InGame (or
                // Tutorial), not Menu.
                case GameState.InGame:
                    if (StateManager.getPreviousState() == GameState.Menu)
                    {
                        gpGame.initialise();
                        SynoRel.ToolTip.hide();
                        StateManager.setPreviousState(GameState.InGame);
                    }
                    gpGame.update(gameTime);
                    break;

                case GameState.Tutorial:
                    if (StateManager.getPreviousState() == GameState.Menu)
                    {
                        gpGame.initialise();
                        SynoRel.ToolTip.hide();
                        StateManager.setPreviousState(GameState.Tutorial);
                    }
                    gpGame.update(gameTime);
                    break;

                case GameState.Paused:
                    pauseMenu.update((float)gameTime.ElapsedGameTime.TotalSeconds);
                    break;
                // Level.update sets GameOver with previous InGame. This block runs once on that
                // first frame and sets previous to GameOver. An empty grade means the level was
                // lost (Level sets "" when no trees are left), so the lose crowd cue plays.
                // Otherwise the win cue plays, and the fireworks cue is added for an A grade.
                case GameState.GameOver:
                    // Check if we can just update the results screen
                    if (StateManager.getPreviousState() == GameState.InGame
                        || StateManager.getPreviousState() == GameState.Tutorial)
                    {
                        // Save the state just so we dont do this again
                        StateManager.setPreviousState(GameState.GameOver);

                        if (gpGame.getLevelGrade() == "")
                            soundBank.PlayCue(@"Crowd - Lose");
                        else
                        {
                            soundBank.PlayCue(@"Crowd - Win");
                            if (gpGame.getLevelGrade() == "A")
                            {
                                soundBank.PlayCue(@"Fireworks");
                            }
                        }

                        // Calc the eco scores
                        int[] EcoScores = new int[PlayerController.getPlayerCount()];
                        // Builds one eco score per player, in PlayerController order. The results
                        // screen gets these with the grade and the shared eco deductions.
                        for (int i = 0; i < PlayerController.getPlayerCount(); i++)
                        {
                            EcoScores[i] = PlayerController.getPlayer(i).getEcoScore();
                        }

                        // Set up the states
                        resultScreen.initialise(gpGame.getLevelGrade(), EcoScores, PlayerController.getEcoDeductions());
                    }
                    // Runs every GameOver frame, including the first one, after the setup above.
                    resultScreen.update(gameTime);
                    break;
                // Quit ends the game through Game.Exit.
                case GameState.Quit:
                   base.Exit();
                    break;
            }

            // A player without a gamer can get into the player controller,
            // this is removing them should it happen
            if (StateManager.getCurrentState() != GameState.ProfileSelection)
            {
                // Checked every frame except during profile selection, where players are still
                // being assigned gamers. It is only reached when no overlay is blocking Update.
                validatePlayers();
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Draw follows the same states as Update. Paused and GameOver draw the gameplay first
            // and their overlay on top. Loading has no case, so only the clear colour and the
            // loading screen show.
            graphics.GraphicsDevice.Clear(Color.CornflowerBlue);

            switch (StateManager.getCurrentState())
            {
                case GameState.LanguageSelection:
                    langScreen.render();
                    break;
                case GameState.Intro:
                    introScreen.render();
                    break;
                // The paused level is drawn underneath the pause menu, so the game stays visible
                // behind it.
                case GameState.Paused:
                    gpGame.render(gameTime);
                    pauseMenu.render();
                    break;
                case GameState.Menu: 
                    mainMenu.render();
                    break;
                case GameState.InGame:
                    gpGame.render(gameTime);
                    break;
                case GameState.Tutorial:
                    gpGame.render(gameTime);
                    break;
                case GameState.GameOver:
                    gpGame.render(gameTime);
                    resultScreen.render();
                    break;
            }

            // Overlays drawn after the state screen, in layers: tooltips, game messages and
            // particles (once loaded), then the two error boxes and the loading screen, then
            // notices, profile-save status and achievements.
            if(bContentLoaded == true)
            {
               SynoRel.ToolTip.render(spriteBatch, sFont, Color.SkyBlue);
               SynoRel.GameMessage.render(sFont, spriteBatch, Color.Black);

               ParticleManager2D.render();
            }
            // The error boxes are drawn whether or not content has loaded.
            mbSignInError.render();
            mbDeviceError.render();
            LoadingScreen.render();
            // While InGame, achievements are left out here because Level.render draws them itself,
            // under the gameplay HUD.
            if(bContentLoaded == true)
            {
              
               Notice.render();
               ProfileSave.render();

               if (StateManager.getCurrentState() != GameState.InGame)
                  Achievement.render();
            }
            base.Draw(gameTime);
        }

        /// <summary>
        /// Runs on loadingThread. It loads every asset registered in InitialiseLoading, then builds
        /// the objects that need those assets. bContentLoaded is set only as the last step, so
        /// Update and Draw do not touch any of these systems while they are being set up.
        /// </summary>
        public void loadAssets()
        {
            // Loads every asset registered in InitialiseLoading. All the getTexture and
            // getExTexture lookups below depend on this finishing first.
            SynoRel.ContentLoader.load(Content);

            // Replaces the constructor's plain box with one that has the error texture and fixed
            // text. The {a} token is one of the button glyphs registered in LoadContent.
            mbSignInError = new MessageBox();
            mbSignInError.initialise(SynoRel.ContentLoader.getTexture("MessageBoxError"));
            mbSignInError.setText("Signed in profiles have changed. \nYou will now be returned to the menu.", "", "{a} Return To Menu");
            // Centres the box on screen. For example, a 400-pixel-wide box on a 1280-wide screen
            // gets x = 640 - 200 = 440.
            mbSignInError.setPosition(SynoRel.GameHelper.getScreenWidth() / 2 - mbSignInError.getWidth() / 2,
                SynoRel.GameHelper.getScreenHeight() / 2 - mbSignInError.getHeight() / 2);

            // Only the texture is set here. Its text and position are set each time by
            // showDeviceDisconnected, showProfileLoadFail or showProfileSaveFail.
            mbDeviceError = new MessageBox();
            mbDeviceError.initialise(SynoRel.ContentLoader.getTexture("MessageBoxError"));

            // Game messages and tooltips both use the large speech-bubble texture; the tooltip
            // also takes the portrait texture.
            SynoRel.GameMessage.initialise(SynoRel.ContentLoader.getTexture("SpeechBubbleLarge"), 0, 0, 0, 0, 3);

            SynoRel.ToolTip.initialise(SynoRel.ContentLoader.getTexture("SpeechBubbleLarge"),
                SynoRel.ContentLoader.getTexture("PortraitWomen"),
                Vector2.Zero, Vector2.Zero);

            // Notices and achievements share the notify box texture; Notice also gets the
            // RobotHarvey sheet, fetched with getExTexture as it was registered with addExTexture.
            Notice.initialise(SynoRel.ContentLoader.getTexture("MessageBoxNotify"), SynoRel.ContentLoader.getExTexture("RobotHarvey"));
            Achievement.initialise(SynoRel.ContentLoader.getTexture("MessageBoxNotify"));

            // Music is set up here, after loading, even though Update calls Music.update every
            // frame. Update does this from the first frame, before this point is reached.
            Music.initialise();

            GameCursor.initialise(SynoRel.ContentLoader.getExTexture("Hand"));

            // Both the 2D and the other particle manager are set up here. ParticleManager2D is
            // only updated and drawn once bContentLoaded is set.
            ParticleManager2D.initialise();
            ParticleManager.initialise();

            // Initialise the menus
            introScreen.initialise();
            // Intro and main menu are initialised here because they need loaded textures. The
            // pause menu follows below. langScreen was already set up in LoadContent.
            mainMenu.initialise();

            // Initialise the Sky
            Sky.setTextures(SynoRel.ContentLoader.getTexture("SkyBG"),
                      SynoRel.ContentLoader.getTexture("SkyCloud"),
                      SynoRel.ContentLoader.getTexture("SkySun"),
                      SynoRel.ContentLoader.getTexture("SkyStar"));

            // Tooltip parts are placed relative to the bottom-right corner. On a 1280x720 screen
            // the portrait sits at (980, 420), and the text background and the text at (620, 340).
            SynoRel.ToolTip.setPortaitPosition(new Vector2(SynoRel.GameHelper.getScreenWidth()-300,
                SynoRel.GameHelper.getScreenHeight()-300));
            SynoRel.ToolTip.setTextBGPosition(new Vector2(SynoRel.GameHelper.getScreenWidth() - 660,
               SynoRel.GameHelper.getScreenHeight() - 380));
            SynoRel.ToolTip.setTextPosition(new Vector2(SynoRel.GameHelper.getScreenWidth() - 660,
               SynoRel.GameHelper.getScreenHeight() - 380));

            // The pause menu is initialised last, before the content-loaded flag is set.
            pauseMenu.initialise();

            // Setting this flag lets the Loading case move on to Intro on the main thread, and
            // turns on the rest of the update and draw paths guarded by it.
            bContentLoaded = true;
        }

        /// <summary>
        /// Checks each registered player against the signed-in gamers. A player with no gamer is
        /// removed. A player whose gamertag is no longer signed in raises the sign-in error. A
        /// player whose pad is disconnected during play or the tutorial pauses the game.
        /// </summary>
        public void validatePlayers()
        {
            for (int i = 0; i < PlayerController.getPlayerCount(); i++)
            {
                if (PlayerController.getPlayer(i) != null)
                {
                    // When a player is removed, i-- makes the loop check the player that has moved
                    // into slot i. Without it that player would be skipped.
                    if (PlayerController.getPlayer(i).playerGamer == null)
                    {
                        PlayerController.remove(i);
                        i--;
                    }
                    else
                    {
                        // Gamertags are compared as strings against every signed-in gamer. Finding
                        // one match is enough.
                        bool foundPlayer = false;
                        for (int j = 0; j < Gamer.SignedInGamers.Count; j++)
                        {
                            if (PlayerController.getPlayer(i).playerGamer.Gamertag == Gamer.SignedInGamers[j].Gamertag)
                            {
                                foundPlayer = true;
                                break;
                            }
                        }

                        if (foundPlayer == false)
                        {
                            // Showing the box makes Update return early on later frames, so
                            // validatePlayers is not called again until it is closed. Closing it
                            // clears all players.
                            mbSignInError.show();
                        }
                        else
                        {
                            // This code should pause the game if a controller is disconnected
                            if ( SynoRel.GamePadManager.isConnected(PlayerController.getPlayer(i).playerGamer.PlayerIndex) == false && (StateManager.getCurrentState() == GameState.InGame || StateManager.getCurrentState() == GameState.Tutorial))
                            {
                                // Saves the current play state and pauses. Once the state is
                                // Paused, the InGame/Tutorial check fails, so this runs once per
                                // disconnect. The pause menu's Restart can return to the saved
                                // state.
                                StateManager.setPreviousState(StateManager.getCurrentState());
                                StateManager.setCurrentState(GameState.Paused);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Static, so code without a DrizzleGame instance can raise the message. It sets the
        /// localised text, centres the box using its current size, and shows it. While the box is
        /// visible, Update blocks all other processing until a pad presses A.
        /// </summary>
        public static void showDeviceDisconnected()
        {
            mbDeviceError.setText(Localization.Strings.DeviceDisconnected, "", Localization.Strings.AContinue);
            mbDeviceError.setPosition(SynoRel.GameHelper.getScreenWidth() / 2 - mbDeviceError.getWidth() / 2,
               SynoRel.GameHelper.getScreenHeight() / 2 - mbDeviceError.getHeight() / 2);
            mbDeviceError.show();
        }

        /// <summary>
        /// Same pattern as showDeviceDisconnected, using the profile-load error text and the same
        /// shared box, so a newer message replaces an older one still showing.
        /// </summary>
        public static void showProfileLoadFail()
        {
            mbDeviceError.setText(Localization.Strings.ProfileLoadError, "", Localization.Strings.AContinue);
            mbDeviceError.setPosition(SynoRel.GameHelper.getScreenWidth() / 2 - mbDeviceError.getWidth() / 2,
               SynoRel.GameHelper.getScreenHeight() / 2 - mbDeviceError.getHeight() / 2);
            mbDeviceError.show();
        }

        /// <summary>
        /// Same pattern, for a failed profile save. All three show methods share mbDeviceError, so
        /// only the latest message is visible.
        /// </summary>
        public static void showProfileSaveFail()
        {
            mbDeviceError.setText(Localization.Strings.ProfileSaveError, "", Localization.Strings.AContinue);
            mbDeviceError.setPosition(SynoRel.GameHelper.getScreenWidth() / 2 - mbDeviceError.getWidth() / 2,
               SynoRel.GameHelper.getScreenHeight() / 2 - mbDeviceError.getHeight() / 2);
            mbDeviceError.show();
        }
    }
}
