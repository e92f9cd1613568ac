namespace Drizzle_Xbox_360.Localization {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Drizzle_Xbox_360.Localization.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        

        internal static string ABuyRobot {
            get {
                return ResourceManager.GetString("ABuyRobot", resourceCulture);
            }
        }
        

        internal static string AConfirm {
            get {
                return ResourceManager.GetString("AConfirm", resourceCulture);
            }
        }
        
        internal static string AConfirmBLeave {
            get {
                return ResourceManager.GetString("AConfirmBLeave", resourceCulture);
            }
        }
        
        internal static string AContinue {
            get {
                return ResourceManager.GetString("AContinue", resourceCulture);
            }
        }
        
        internal static string DalvaTia {
            get {
                return ResourceManager.GetString("DalvaTia", resourceCulture);
            }
        }
        
        internal static string Aidy {
            get {
                return ResourceManager.GetString("Aidy", resourceCulture);
            }
        }
        
        internal static string AidyRobot {
            get {
                return ResourceManager.GetString("AidyRobot", resourceCulture);
            }
        }
        
        internal static string ANext {
            get {
                return ResourceManager.GetString("ANext", resourceCulture);
            }
        }
        
        internal static string Animation {
            get {
                return ResourceManager.GetString("Animation", resourceCulture);
            }
        }
        
        internal static string RenbeRen {
            get {
                return ResourceManager.GetString("RenbeRen", resourceCulture);
            }
        }
        
        internal static string APlay {
            get {
                return ResourceManager.GetString("APlay", resourceCulture);
            }
        }
        
        internal static string APlayBCancel {
            get {
                return ResourceManager.GetString("APlayBCancel", resourceCulture);
            }
        }
        
        internal static string AQuit {
            get {
                return ResourceManager.GetString("AQuit", resourceCulture);
            }
        }
        
        internal static string Art {
            get {
                return ResourceManager.GetString("Art", resourceCulture);
            }
        }
        
        internal static string ASelect {
            get {
                return ResourceManager.GetString("ASelect", resourceCulture);
            }
        }
        
        internal static string AwardAUp {
            get {
                return ResourceManager.GetString("AwardAUp", resourceCulture);
            }
        }
        
        internal static string AwardBronzeDrop {
            get {
                return ResourceManager.GetString("AwardBronzeDrop", resourceCulture);
            }
        }
        
        internal static string AwardDesAUp {
            get {
                return ResourceManager.GetString("AwardDesAUp", resourceCulture);
            }
        }
        
        internal static string AwardDesBronzeDrop {
            get {
                return ResourceManager.GetString("AwardDesBronzeDrop", resourceCulture);
            }
        }
        
        internal static string AwardDesFirstFull {
            get {
                return ResourceManager.GetString("AwardDesFirstFull", resourceCulture);
            }
        }
        
        internal static string AwardDesFiveAlive {
            get {
                return ResourceManager.GetString("AwardDesFiveAlive", resourceCulture);
            }
        }
        
        internal static string AwardDesForester {
            get {
                return ResourceManager.GetString("AwardDesForester", resourceCulture);
            }
        }
        
        internal static string AwardDesFullSquad {
            get {
                return ResourceManager.GetString("AwardDesFullSquad", resourceCulture);
            }
        }
        
        internal static string AwardDesGardener {
            get {
                return ResourceManager.GetString("AwardDesGardener", resourceCulture);
            }
        }
        
        internal static string AwardDesGoldDrop {
            get {
                return ResourceManager.GetString("AwardDesGoldDrop", resourceCulture);
            }
        }
        
        internal static string AwardDesGradesMatter {
            get {
                return ResourceManager.GetString("AwardDesGradesMatter", resourceCulture);
            }
        }
        
        internal static string AwardDesGradeTastic {
            get {
                return ResourceManager.GetString("AwardDesGradeTastic", resourceCulture);
            }
        }
        
        internal static string AwardDesMaster {
            get {
                return ResourceManager.GetString("AwardDesMaster", resourceCulture);
            }
        }
        
        internal static string AwardDesNooby {
            get {
                return ResourceManager.GetString("AwardDesNooby", resourceCulture);
            }
        }
        
        internal static string AwardDesNotADrop {
            get {
                return ResourceManager.GetString("AwardDesNotADrop", resourceCulture);
            }
        }
        
        internal static string AwardDesNurturer {
            get {
                return ResourceManager.GetString("AwardDesNurturer", resourceCulture);
            }
        }
        
        internal static string AwardDesProPlayer {
            get {
                return ResourceManager.GetString("AwardDesProPlayer", resourceCulture);
            }
        }
        
        internal static string AwardDesRainbow {
            get {
                return ResourceManager.GetString("AwardDesRainbow", resourceCulture);
            }
        }
        
        internal static string AwardDesRobo {
            get {
                return ResourceManager.GetString("AwardDesRobo", resourceCulture);
            }
        }
        
        internal static string AwardDesSilverDrop {
            get {
                return ResourceManager.GetString("AwardDesSilverDrop", resourceCulture);
            }
        }
        
        internal static string AwardDesStarPlayer {
            get {
                return ResourceManager.GetString("AwardDesStarPlayer", resourceCulture);
            }
        }
        
        internal static string AwardDesThereThere {
            get {
                return ResourceManager.GetString("AwardDesThereThere", resourceCulture);
            }
        }
        
        internal static string AwardDesTwosMagic {
            get {
                return ResourceManager.GetString("AwardDesTwosMagic", resourceCulture);
            }
        }
        
        internal static string AwardDesYoink {
            get {
                return ResourceManager.GetString("AwardDesYoink", resourceCulture);
            }
        }
        
        internal static string AwardFirstFull {
            get {
                return ResourceManager.GetString("AwardFirstFull", resourceCulture);
            }
        }
        
        internal static string AwardFiveAlive {
            get {
                return ResourceManager.GetString("AwardFiveAlive", resourceCulture);
            }
        }
        
        internal static string AwardForester {
            get {
                return ResourceManager.GetString("AwardForester", resourceCulture);
            }
        }
        
        internal static string AwardFullSquad {
            get {
                return ResourceManager.GetString("AwardFullSquad", resourceCulture);
            }
        }
        
        internal static string AwardGardener {
            get {
                return ResourceManager.GetString("AwardGardener", resourceCulture);
            }
        }
        
        internal static string AwardGoldDrop {
            get {
                return ResourceManager.GetString("AwardGoldDrop", resourceCulture);
            }
        }
        
        internal static string AwardGradesMatter {
            get {
                return ResourceManager.GetString("AwardGradesMatter", resourceCulture);
            }
        }
        
        internal static string AwardGradeTastic {
            get {
                return ResourceManager.GetString("AwardGradeTastic", resourceCulture);
            }
        }
        
        internal static string AwardMaster {
            get {
                return ResourceManager.GetString("AwardMaster", resourceCulture);
            }
        }
        
        internal static string AwardNooby {
            get {
                return ResourceManager.GetString("AwardNooby", resourceCulture);
            }
        }
        
        internal static string AwardNotADrop {
            get {
                return ResourceManager.GetString("AwardNotADrop", resourceCulture);
            }
        }
        
        internal static string AwardNurturer {
            get {
                return ResourceManager.GetString("AwardNurturer", resourceCulture);
            }
        }
        
        internal static string AwardProPlayer {
            get {
                return ResourceManager.GetString("AwardProPlayer", resourceCulture);
            }
        }
        
        internal static string AwardRainbow {
            get {
                return ResourceManager.GetString("AwardRainbow", resourceCulture);
            }
        }
        
        internal static string AwardRobo {
            get {
                return ResourceManager.GetString("AwardRobo", resourceCulture);
            }
        }
        
        internal static string Awards {
            get {
                return ResourceManager.GetString("Awards", resourceCulture);
            }
        }
        
        internal static string AwardSilverDrop {
            get {
                return ResourceManager.GetString("AwardSilverDrop", resourceCulture);
            }
        }
        
        internal static string AwardStarPlayer {
            get {
                return ResourceManager.GetString("AwardStarPlayer", resourceCulture);
            }
        }
        
        internal static string AwardThereThere {
            get {
                return ResourceManager.GetString("AwardThereThere", resourceCulture);
            }
        }
        
        internal static string AwardTwosMagic {
            get {
                return ResourceManager.GetString("AwardTwosMagic", resourceCulture);
            }
        }
        
        internal static string AwardUnlocked {
            get {
                return ResourceManager.GetString("AwardUnlocked", resourceCulture);
            }
        }
        
        internal static string AwardYoink {
            get {
                return ResourceManager.GetString("AwardYoink", resourceCulture);
            }
        }
        
        internal static string Barry {
            get {
                return ResourceManager.GetString("Barry", resourceCulture);
            }
        }
        
        internal static string BarryRobot {
            get {
                return ResourceManager.GetString("BarryRobot", resourceCulture);
            }
        }
        
        internal static string BBack {
            get {
                return ResourceManager.GetString("BBack", resourceCulture);
            }
        }
        
        internal static string BCancel {
            get {
                return ResourceManager.GetString("BCancel", resourceCulture);
            }
        }
        
        internal static string TormeTor {
            get {
                return ResourceManager.GetString("TormeTor", resourceCulture);
            }
        }
        
        internal static string CloudsLeft {
            get {
                return ResourceManager.GetString("CloudsLeft", resourceCulture);
            }
        }
        
        internal static string ConnectController {
            get {
                return ResourceManager.GetString("ConnectController", resourceCulture);
            }
        }
        
        internal static string Controls {
            get {
                return ResourceManager.GetString("Controls", resourceCulture);
            }
        }
        
        internal static string Coop {
            get {
                return ResourceManager.GetString("Coop", resourceCulture);
            }
        }
        
        internal static string CoOperative {
            get {
                return ResourceManager.GetString("CoOperative", resourceCulture);
            }
        }
        
        internal static string Credits {
            get {
                return ResourceManager.GetString("Credits", resourceCulture);
            }
        }
        
        internal static string BriroBex {
            get {
                return ResourceManager.GetString("BriroBex", resourceCulture);
            }
        }
        
        internal static string Design {
            get {
                return ResourceManager.GetString("Design", resourceCulture);
            }
        }
        
        internal static string DeviceDisconnected {
            get {
                return ResourceManager.GetString("DeviceDisconnected", resourceCulture);
            }
        }
        
        internal static string EcoPoints {
            get {
                return ResourceManager.GetString("EcoPoints", resourceCulture);
            }
        }
        
        internal static string EndGame {
            get {
                return ResourceManager.GetString("EndGame", resourceCulture);
            }
        }
        
        internal static string Exit {
            get {
                return ResourceManager.GetString("Exit", resourceCulture);
            }
        }
        
        internal static string ExitToDashboard {
            get {
                return ResourceManager.GetString("ExitToDashboard", resourceCulture);
            }
        }
        
        internal static string Hand {
            get {
                return ResourceManager.GetString("Hand", resourceCulture);
            }
        }
        
        internal static string HandDesc0 {
            get {
                return ResourceManager.GetString("HandDesc0", resourceCulture);
            }
        }
        
        internal static string HandDesc1 {
            get {
                return ResourceManager.GetString("HandDesc1", resourceCulture);
            }
        }
        
        internal static string HandDesc2 {
            get {
                return ResourceManager.GetString("HandDesc2", resourceCulture);
            }
        }
        
        internal static string HandDesc3 {
            get {
                return ResourceManager.GetString("HandDesc3", resourceCulture);
            }
        }
        
        internal static string HandDesc4 {
            get {
                return ResourceManager.GetString("HandDesc4", resourceCulture);
            }
        }
        
        internal static string HandDesc5 {
            get {
                return ResourceManager.GetString("HandDesc5", resourceCulture);
            }
        }
        
        internal static string HandDesc6 {
            get {
                return ResourceManager.GetString("HandDesc6", resourceCulture);
            }
        }
        
        internal static string HandDesc7 {
            get {
                return ResourceManager.GetString("HandDesc7", resourceCulture);
            }
        }
        
        internal static string Harvey {
            get {
                return ResourceManager.GetString("Harvey", resourceCulture);
            }
        }
        
        internal static string HarvyDesc0 {
            get {
                return ResourceManager.GetString("HarvyDesc0", resourceCulture);
            }
        }
        
        internal static string HarvyDesc1 {
            get {
                return ResourceManager.GetString("HarvyDesc1", resourceCulture);
            }
        }
        
        internal static string HarvyDesc2 {
            get {
                return ResourceManager.GetString("HarvyDesc2", resourceCulture);
            }
        }
        
        internal static string HarvyDesc3 {
            get {
                return ResourceManager.GetString("HarvyDesc3", resourceCulture);
            }
        }
        
        internal static string HarvyDesc4 {
            get {
                return ResourceManager.GetString("HarvyDesc4", resourceCulture);
            }
        }
        
        internal static string HarvyDesc5 {
            get {
                return ResourceManager.GetString("HarvyDesc5", resourceCulture);
            }
        }
        
        internal static string HarvyDesc6 {
            get {
                return ResourceManager.GetString("HarvyDesc6", resourceCulture);
            }
        }
        
        internal static string HarvyDesc7 {
            get {
                return ResourceManager.GetString("HarvyDesc7", resourceCulture);
            }
        }
        
        internal static string Health {
            get {
                return ResourceManager.GetString("Health", resourceCulture);
            }
        }
        
        internal static string Highscores {
            get {
                return ResourceManager.GetString("Highscores", resourceCulture);
            }
        }
        
        internal static string HowToPlay {
            get {
                return ResourceManager.GetString("HowToPlay", resourceCulture);
            }
        }
        
        internal static string InstPages {
            get {
                return ResourceManager.GetString("InstPages", resourceCulture);
            }
        }
        
        internal static string BririNo {
            get {
                return ResourceManager.GetString("BririNo", resourceCulture);
            }
        }
        
        internal static string LastLevel {
            get {
                return ResourceManager.GetString("LastLevel", resourceCulture);
            }
        }
        
        internal static string LoadPercent {
            get {
                return ResourceManager.GetString("LoadPercent", resourceCulture);
            }
        }
        
        internal static string RenteVio {
            get {
                return ResourceManager.GetString("RenteVio", resourceCulture);
            }
        }
        
        internal static string ModeRetrieving {
            get {
                return ResourceManager.GetString("ModeRetrieving", resourceCulture);
            }
        }
        
        internal static string Movement {
            get {
                return ResourceManager.GetString("Movement", resourceCulture);
            }
        }
        
        internal static string MusicAudio {
            get {
                return ResourceManager.GetString("MusicAudio", resourceCulture);
            }
        }
        
        internal static string NoScores {
            get {
                return ResourceManager.GetString("NoScores", resourceCulture);
            }
        }
        
        internal static string NoticeLoadedHigh {
            get {
                return ResourceManager.GetString("NoticeLoadedHigh", resourceCulture);
            }
        }
        
        internal static string NoticeLoadedProfile {
            get {
                return ResourceManager.GetString("NoticeLoadedProfile", resourceCulture);
            }
        }
        
        internal static string NoticeLoadingHigh {
            get {
                return ResourceManager.GetString("NoticeLoadingHigh", resourceCulture);
            }
        }
        
        internal static string NoticeLoadingProfile {
            get {
                return ResourceManager.GetString("NoticeLoadingProfile", resourceCulture);
            }
        }
        
        internal static string NoticeSavedHigh {
            get {
                return ResourceManager.GetString("NoticeSavedHigh", resourceCulture);
            }
        }
        
        internal static string NoticeSavedProfile {
            get {
                return ResourceManager.GetString("NoticeSavedProfile", resourceCulture);
            }
        }
        
        internal static string NoticeSavingHigh {
            get {
                return ResourceManager.GetString("NoticeSavingHigh", resourceCulture);
            }
        }
        
        internal static string NoticeSavingProfile {
            get {
                return ResourceManager.GetString("NoticeSavingProfile", resourceCulture);
            }
        }
        
        internal static string Options {
            get {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }
        
        internal static string OptionsAudio {
            get {
                return ResourceManager.GetString("OptionsAudio", resourceCulture);
            }
        }
        
        internal static string OptionsMusic {
            get {
                return ResourceManager.GetString("OptionsMusic", resourceCulture);
            }
        }
        
        internal static string PlaceBlue {
            get {
                return ResourceManager.GetString("PlaceBlue", resourceCulture);
            }
        }
        
        internal static string PlaceGreen {
            get {
                return ResourceManager.GetString("PlaceGreen", resourceCulture);
            }
        }
        
        internal static string PlaceRed {
            get {
                return ResourceManager.GetString("PlaceRed", resourceCulture);
            }
        }
        
        internal static string PlaceYellow {
            get {
                return ResourceManager.GetString("PlaceYellow", resourceCulture);
            }
        }
        
        internal static string PressAToJoin {
            get {
                return ResourceManager.GetString("PressAToJoin", resourceCulture);
            }
        }
        
        internal static string PressAToPlay {
            get {
                return ResourceManager.GetString("PressAToPlay", resourceCulture);
            }
        }
        
        internal static string ProfileComplete {
            get {
                return ResourceManager.GetString("ProfileComplete", resourceCulture);
            }
        }
        
        internal static string ProfileDeleteClose {
            get {
                return ResourceManager.GetString("ProfileDeleteClose", resourceCulture);
            }
        }
        
        internal static string ProfileLoadError {
            get {
                return ResourceManager.GetString("ProfileLoadError", resourceCulture);
            }
        }
        
        internal static string ProfileNewGameConfirm {
            get {
                return ResourceManager.GetString("ProfileNewGameConfirm", resourceCulture);
            }
        }
        
        internal static string ProfileNewSelect {
            get {
                return ResourceManager.GetString("ProfileNewSelect", resourceCulture);
            }
        }
        
        internal static string ProfileSaveError {
            get {
                return ResourceManager.GetString("ProfileSaveError", resourceCulture);
            }
        }
        
        internal static string ProfileStartContinue {
            get {
                return ResourceManager.GetString("ProfileStartContinue", resourceCulture);
            }
        }
        
        internal static string ProfileTeamDesc {
            get {
                return ResourceManager.GetString("ProfileTeamDesc", resourceCulture);
            }
        }
        
        internal static string ProfileTeamTitle {
            get {
                return ResourceManager.GetString("ProfileTeamTitle", resourceCulture);
            }
        }
        
        internal static string ProfileTotalEco {
            get {
                return ResourceManager.GetString("ProfileTotalEco", resourceCulture);
            }
        }
        
        internal static string ProfileWarning {
            get {
                return ResourceManager.GetString("ProfileWarning", resourceCulture);
            }
        }
        
        internal static string ProfileWarning2 {
            get {
                return ResourceManager.GetString("ProfileWarning2", resourceCulture);
            }
        }
        
        internal static string ProfileWarning3 {
            get {
                return ResourceManager.GetString("ProfileWarning3", resourceCulture);
            }
        }
        
        internal static string ProfileWarning4 {
            get {
                return ResourceManager.GetString("ProfileWarning4", resourceCulture);
            }
        }
        
        internal static string ProfileWarning5 {
            get {
                return ResourceManager.GetString("ProfileWarning5", resourceCulture);
            }
        }
        
        internal static string Programming {
            get {
                return ResourceManager.GetString("Programming", resourceCulture);
            }
        }
        
        internal static string QuickGame {
            get {
                return ResourceManager.GetString("QuickGame", resourceCulture);
            }
        }
        
        internal static string Ready {
            get {
                return ResourceManager.GetString("Ready", resourceCulture);
            }
        }
        
        internal static string ReloadWater {
            get {
                return ResourceManager.GetString("ReloadWater", resourceCulture);
            }
        }
        
        internal static string Restart {
            get {
                return ResourceManager.GetString("Restart", resourceCulture);
            }
        }
        
        internal static string ResultsBonus {
            get {
                return ResourceManager.GetString("ResultsBonus", resourceCulture);
            }
        }
        
        internal static string ResultsBonusAdd {
            get {
                return ResourceManager.GetString("ResultsBonusAdd", resourceCulture);
            }
        }
        
        internal static string ResultsDeductions {
            get {
                return ResourceManager.GetString("ResultsDeductions", resourceCulture);
            }
        }
        
        internal static string ResultsEcoscore {
            get {
                return ResourceManager.GetString("ResultsEcoscore", resourceCulture);
            }
        }
        
        internal static string ResultsHightscores {
            get {
                return ResourceManager.GetString("ResultsHightscores", resourceCulture);
            }
        }
        
        internal static string ResultsTotalEco {
            get {
                return ResourceManager.GetString("ResultsTotalEco", resourceCulture);
            }
        }
        
        internal static string ResultsTotalEcoAdd {
            get {
                return ResourceManager.GetString("ResultsTotalEcoAdd", resourceCulture);
            }
        }
        
        internal static string Resume {
            get {
                return ResourceManager.GetString("Resume", resourceCulture);
            }
        }
        
        internal static string RobotGuide {
            get {
                return ResourceManager.GetString("RobotGuide", resourceCulture);
            }
        }
        
        internal static string RobotsUnlocked {
            get {
                return ResourceManager.GetString("RobotsUnlocked", resourceCulture);
            }
        }
        
        internal static string SaveWarning {
            get {
                return ResourceManager.GetString("SaveWarning", resourceCulture);
            }
        }
        
        internal static string ScoresOverall {
            get {
                return ResourceManager.GetString("ScoresOverall", resourceCulture);
            }
        }
        
        internal static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        internal static string SinglePlayer {
            get {
                return ResourceManager.GetString("SinglePlayer", resourceCulture);
            }
        }
        
        internal static string Speed {
            get {
                return ResourceManager.GetString("Speed", resourceCulture);
            }
        }
        
        internal static string StartResume {
            get {
                return ResourceManager.GetString("StartResume", resourceCulture);
            }
        }
        
        internal static string StartReturnToMenu {
            get {
                return ResourceManager.GetString("StartReturnToMenu", resourceCulture);
            }
        }
        
        internal static string Story {
            get {
                return ResourceManager.GetString("Story", resourceCulture);
            }
        }
        
        internal static string StoryGrade {
            get {
                return ResourceManager.GetString("StoryGrade", resourceCulture);
            }
        }
        
        internal static string StoryGrade2 {
            get {
                return ResourceManager.GetString("StoryGrade2", resourceCulture);
            }
        }
        
        internal static string StoryGradeUnlock {
            get {
                return ResourceManager.GetString("StoryGradeUnlock", resourceCulture);
            }
        }
        
        internal static string StoryWelcome {
            get {
                return ResourceManager.GetString("StoryWelcome", resourceCulture);
            }
        }
        
        internal static string ThanksForPlaying {
            get {
                return ResourceManager.GetString("ThanksForPlaying", resourceCulture);
            }
        }
        
        internal static string Tree {
            get {
                return ResourceManager.GetString("Tree", resourceCulture);
            }
        }
        
        internal static string Trees {
            get {
                return ResourceManager.GetString("Trees", resourceCulture);
            }
        }
        
        internal static string TrialWarning {
            get {
                return ResourceManager.GetString("TrialWarning", resourceCulture);
            }
        }
        
        internal static string Turby {
            get {
                return ResourceManager.GetString("Turby", resourceCulture);
            }
        }
        
        internal static string TurbyRobot {
            get {
                return ResourceManager.GetString("TurbyRobot", resourceCulture);
            }
        }
        
        internal static string Unlock {
            get {
                return ResourceManager.GetString("Unlock", resourceCulture);
            }
        }
        
        internal static string UpgradeABuyBSell {
            get {
                return ResourceManager.GetString("UpgradeABuyBSell", resourceCulture);
            }
        }
        
        internal static string UpgradeAidy {
            get {
                return ResourceManager.GetString("UpgradeAidy", resourceCulture);
            }
        }
        
        internal static string UpgradeBarry {
            get {
                return ResourceManager.GetString("UpgradeBarry", resourceCulture);
            }
        }
        
        internal static string UpgradeCost {
            get {
                return ResourceManager.GetString("UpgradeCost", resourceCulture);
            }
        }
        
        internal static string UpgradeEcoPoints {
            get {
                return ResourceManager.GetString("UpgradeEcoPoints", resourceCulture);
            }
        }
        
        internal static string UpgradeHealth {
            get {
                return ResourceManager.GetString("UpgradeHealth", resourceCulture);
            }
        }
        
        internal static string UpgradeLevel {
            get {
                return ResourceManager.GetString("UpgradeLevel", resourceCulture);
            }
        }
        
        internal static string UpgradePointsWarning {
            get {
                return ResourceManager.GetString("UpgradePointsWarning", resourceCulture);
            }
        }
        
        internal static string Upgrades {
            get {
                return ResourceManager.GetString("Upgrades", resourceCulture);
            }
        }
        
        internal static string UpgradeSkill {
            get {
                return ResourceManager.GetString("UpgradeSkill", resourceCulture);
            }
        }
        
        internal static string UpgradeSpeed {
            get {
                return ResourceManager.GetString("UpgradeSpeed", resourceCulture);
            }
        }
        
        internal static string UpgradeTurby {
            get {
                return ResourceManager.GetString("UpgradeTurby", resourceCulture);
            }
        }
        
        internal static string Use {
            get {
                return ResourceManager.GetString("Use", resourceCulture);
            }
        }
        
        internal static string VibrationOff {
            get {
                return ResourceManager.GetString("VibrationOff", resourceCulture);
            }
        }
        
        internal static string VibrationOn {
            get {
                return ResourceManager.GetString("VibrationOn", resourceCulture);
            }
        }
        
        internal static string WarningTrial {
            get {
                return ResourceManager.GetString("WarningTrial", resourceCulture);
            }
        }
        
        internal static string Water {
            get {
                return ResourceManager.GetString("Water", resourceCulture);
            }
        }
        
        internal static string WaterTrees {
            get {
                return ResourceManager.GetString("WaterTrees", resourceCulture);
            }
        }
        
        internal static string YBuyGame {
            get {
                return ResourceManager.GetString("YBuyGame", resourceCulture);
            }
        }
    }
}
