using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

using System.Threading;

namespace Drizzle_Xbox_360
{
    /// <summary>
    /// Holds one gamer's saved profile (playerData) plus per-session values. The profile is loaded
    /// or saved on a background thread, keyed by Gamertag.
    /// </summary>
    public class Player
    {
        private PlayerData playerData = new PlayerData();

        private int iPerformancePoints;
        private int iBucketCombo;
        /// <summary>
        /// Holds -1 until a bucket is set.
        /// </summary>
        private int iGrabbedBucket = -1;
        private int iSelectedTeam;

        /// <summary>
        /// Must be assigned before loadProfile, saveProfile, saveProfileNow or giveAward, which
        /// read its PlayerIndex and Gamertag.
        /// </summary>
        public SignedInGamer playerGamer;
        private SaveData saveData = new SaveData();

        Thread readWriteThread;
        bool bOperationComplete = true;

        public Player()
        {
            
        }

        public void setStorageDevice(StorageDevice device)
        {
            saveData.setDevice(device);
        }

        public bool storageDeviceSelected()
        {
            return saveData.deviceSelected();
        }

        public void setSelectedTeam(int team)
        {
            iSelectedTeam = team;
        }

        public int getSelectedTeam()
        {
            return iSelectedTeam;
        }

        public void deleteTeam(int team)
        {
            // iSelectedTeam is not adjusted here. After removing a team at or before it, the
            // selection refers to a different team or past the end.
            playerData.teamList.RemoveAt(team);
        }

        public void createTeam(string name)
        {
            DrizzleTeam t = new DrizzleTeam();

            t.sName = name;
            // The name is stored on both the team and its coop data.
            t.cData.sTeamName = name;

            playerData.teamList.Add(t);
        }

        public int getTeamCount()
        {
            return playerData.teamList.Count;
        }

        public string getTeamName(int team)
        {
            return playerData.teamList[team].sName;
        }

        /// <summary>
        /// Sets the Player's career data.
        /// </summary>
        /// <param name="data"></param>
        public void setCareerData(CareerData data)
        {
            playerData.cData = data;
        }

        /// <summary>
        /// Clears the Player's career data.
        /// </summary>
        public void clearCareerData()
        {
            playerData.cData = new CareerData();
            // Clearing career progress marks the player as new again, as clearCoopData also does.
            playerData.bNewPlayer = true;
        }

        public void clearCoopData()
        {
            // Unlike getCoopData, this does not check for teams, so iSelectedTeam must index an
            // existing team.
            playerData.teamList[iSelectedTeam].cData = new CoopData();
            playerData.bNewPlayer = true;
        }

        public CareerData getCareerData()
        {
            return playerData.cData;
        }

        public CoopData getCoopData()
        {
            if (playerData.teamList.Count > 0)
            {
                return playerData.teamList[iSelectedTeam].cData;
            }

            // With no teams a fresh CoopData is returned, and changes to it are not kept in
            // playerData.
            return new CoopData();
        }

        public DrizzleStats getStats()
        {
            return playerData.gameStats;
        }

        public int getTotalDrops()
        {
            return playerData.gameStats.iTotalBlueDrops + playerData.gameStats.iTotalGreenDrops + playerData.gameStats.iTotalRedDrops + playerData.gameStats.iTotalYellowDrops;
        }

        public int getTotalFullBuckets()
        {
            return playerData.gameStats.iTotalFullBlue + playerData.gameStats.iTotalFullGreen + playerData.gameStats.iTotalFullRed + playerData.gameStats.iTotalFullYellow;
        }

        /// <summary>
        /// Gets the player's save device.
        /// </summary>
        public StorageDevice getStorageDevice()
        {
            return saveData.getDevice();
        }

        public void giveAward(GameAward award)
        {
            // awardsList is indexed by the enum value, so GameAward order must match the list. The
            // local flag is set before the platform achievement call.
            playerData.awards.awardsList[(int)award] = true;
            Achievement.give(award, playerGamer.PlayerIndex);
        }

        public bool checkAward(GameAward award)
        {
            return playerData.awards.awardsList[(int)award];
        }

        /// <summary>
        /// Adds to the iBucketCombo data member indicating how many buckets
        /// have been filled in a row.
        /// </summary>
        public void addBucketCombo()
        {
            iBucketCombo++;
        }

        /// <summary>
        /// Clears the iBucketCombo data member.
        /// </summary>
        public void clearBucketCombo()
        {
            iBucketCombo = 0;
        }

        /// <summary>
        /// Return the value of the iBucketCombo data member.
        /// </summary>
        public int getBucketCombo()
        {
            return iBucketCombo;
        }

        public void modifyEcoTotal(int amount)
        {
            playerData.cData.iTotalEcoScore += amount;
        }

        public int getEcoTotal()
        {
            return playerData.cData.iTotalEcoScore;
        }

        /// <summary>
        /// Modifies the player's EcoScore. This is calculated in-game and
        /// may vary in difficulty and add to the player's EcoScore.
        /// </summary>
        /// <param name="value"></param>
        public void modifyEco(int value)
        {
            // iPerformancePoints lives on Player and not in playerData, so it is never saved.
            // modifyEcoTotal changes the saved total.
            iPerformancePoints += value;
        }

        /// <summary>
        /// Returns the player's EcoScore.
        /// </summary>
        public int getEcoScore()
        {
            return iPerformancePoints;
        }

        /// <summary>
        /// Resets the player's EcoScore.
        /// </summary>
        public void resetEcoScore()
        {
            iPerformancePoints = 0;
        }

        /// <summary>
        /// Sets the bucket grabbed by the player.
        /// This is used to locate which bucket is affected in-game.
        /// </summary>
        /// <param name="id"></param>
        public void setGrabbedBucket(int id)
        {
            iGrabbedBucket = id;
        }

        /// <summary>
        /// Retrieves the bucket which has been grabbed by the player. 
        /// </summary>
        public int getGrabbedBucket()
        {
            return iGrabbedBucket;
        }

        /// <summary>
        /// Attempts to load Drizzle player data from the player's storage device.
        /// </summary>
        public void loadProfile()
        {
            // Only one load or save runs at a time. A call made while bOperationComplete is false
            // is dropped rather than queued, so poll operationFinished before relying on the
            // result.
            if (bOperationComplete)
            {
                Notice.show(NoticeType.Profile, playerGamer.PlayerIndex, Localization.Strings.NoticeLoadingProfile);
                bOperationComplete = false;
                readWriteThread = new Thread(new ThreadStart(load));
                readWriteThread.Start();
            }
        }

        public void saveProfile()
        {
            if (bOperationComplete)
            {
                Notice.show(NoticeType.Profile, playerGamer.PlayerIndex, Localization.Strings.NoticeSavingProfile);
                bOperationComplete = false;
                readWriteThread = new Thread(new ThreadStart(save));
                readWriteThread.Start();
            }
        }

        /// <summary>
        /// Runs save on the calling thread without checking bOperationComplete, so the caller waits
        /// until writing ends.
        /// </summary>
        public void saveProfileNow()
        {
            Notice.show(NoticeType.Profile, playerGamer.PlayerIndex, Localization.Strings.NoticeSavingProfile);
            save();
        }

        /// <summary>
        /// Returns whether or not the player is new. Useful for running simple
        /// tutorials to learn how the game works.
        /// </summary>
        public bool isNewPlayer()
        {
            return playerData.bNewPlayer;
        }

        public void setNewPlayer(bool newPlayer)
        {
            playerData.bNewPlayer = newPlayer;
        }

        public bool vibrationEnabled()
        {
            return playerData.bVibration;
        }

        public void setVibration(bool vibrate)
        {
            playerData.bVibration = vibrate;
        }

        public float getAudioVolume()
        {
            return playerData.fAudioVolume;
        }

        public void setAudioVolume(float volume)
        {
            // Out-of-range volumes are clamped, so 1.2 becomes 1.0 and -0.3 becomes 0.0.
            playerData.fAudioVolume = MathHelper.Clamp(volume, 0.0f, 1.0f);
        }

        public float getMusicVolume()
        {
            return playerData.fMusicVolume;
        }

        public void setMusicVolume(float volume)
        {
            playerData.fMusicVolume = MathHelper.Clamp(volume, 0.0f, 1.0f);
        }

        public void update()
        {

        }

        public bool operationFinished()
        {
            return bOperationComplete;
        }

        private void save()
        {
            saveData.saveCareer(playerGamer.Gamertag, playerData);
            bOperationComplete = true;

            Notice.hide(NoticeType.Profile, playerGamer.PlayerIndex, Localization.Strings.NoticeSavedProfile);
        }

        private void load()
        {
            // Replaces the whole playerData object and discards whatever was held before the load.
            playerData = saveData.loadCareer(playerGamer.Gamertag);
            // Set before the notice is hidden, so operationFinished can report true slightly
            // before the notice changes.
            bOperationComplete = true;
            Notice.hide(NoticeType.Profile, playerGamer.PlayerIndex, Localization.Strings.NoticeLoadedProfile);
        }
    }
}
