using System;
using SynoRel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Drizzle_Xbox_360
{
	/// <summary>
	/// Game states
	/// </summary>
	public enum GameState { LanguageSelection, Intro, ProfileSelection, Loading, Menu, Tutorial, MultiplayerMenu, InGame, Paused, GameOver, Quit }

    /// <summary>
    /// Game menus
    /// </summary>
    public enum GameMenuState { Title, ProfileSelection, ModeSelect, Story, Options, Awards, Controls, Instructions, Stats, Credits, Exit }

    /// <summary>
    /// Profile options
    /// </summary>
    public enum ProfileMenuState { Selection, TeamName, Details }

    /// <summary>
    /// Pause/restart options
    /// </summary>
    public enum ResumeState { None, Restart, Menu }

	/// <summary>
	/// Player selection
	/// </summary>
	public enum PlayerSelectionState { Join, DeviceSelect, ControlSelect, Finished }

    /// <summary>
    /// Cloud colour types
    /// </summary>
    public enum CloudColour { Random, Red, Green, Yellow, Blue }

    /// <summary>
    /// Monster types
    /// </summary>
    public enum MonsterType { Random, Flying, Ground }

	/// <summary>
	/// Game awards
	/// </summary>
	public enum GameAward { FirstFull, Rainbow, TwosMagic, FiveAlive, ProPlayer, AUp, GradesMatter, GradeTastic, BronzeDrop, SilverDrop, GoldDrop, NotADrop, Nooby, Robo, Master, Nurturer, Gardener, Forester, Yoink, StarPlayer, FullSquad, ThereThere }

    /// <summary>
    /// Player input types
    /// </summary>
    public enum PlayerType { Hand, Harvey }

    /// <summary>
    /// Robot states
    /// </summary>
    public enum RobotState { Idle, Moving, Action, Action2, ActionStart, ActionLoop, ActionEnd, Action2Start, Action2Loop, Action2End }

    /// <summary>
    /// Animal states
    /// </summary>
    public enum AnimalState { Idle, Moving, Action1, Action2 }

    /// <summary>
    /// Animal types
    /// </summary>
    public enum AnimalType { Sheep, Rabbit, Elephant }

	/// <summary>
	/// Levels
	/// </summary>
    public enum LevelName { Tutorial, England, France, Canada, Texas, Africa, Japan }

	/// <summary>
	/// Notice messages
	/// </summary>
    public enum NoticeType { Profile, Scores }
}
