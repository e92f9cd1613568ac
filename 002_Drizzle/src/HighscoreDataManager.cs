/*
 * Keeps one in-memory high-score table and moves it to and from an XML file in a storage container
 * on a background thread. loadData and saveData open the container on the caller's thread, show a
 * notice for player 0, clear bOperationComplete and start a worker (load or save). The worker
 * reads or writes the file, disposes the container, hides the notice and sets the flag again.
 * addScore and getScores work on hsData directly, and scoresReady reports whether a worker is
 * running.
 */
using System;

using System.IO;
using System.Threading;
using System.Xml.Serialization;

using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Drizzle_Xbox_360.Localization;

namespace Drizzle_Xbox_360
{
    public static class HighscoreDataManager
    {

        /// <summary>
        /// Assigned only by load, so a load must finish before addScore or getScores run; overall,
        /// per-level and co-op tables all live here.
        /// </summary>
        private static HighScoreData hsData;

        /// <summary>
        /// True while idle; loadData and saveData do nothing while it is false, and each worker
        /// sets it back to true as its last step so that hsData is in place first.
        /// </summary>
        private static bool bOperationComplete = true;

        private static Thread readwriteThread;

        /// <summary>
        /// Opened by loadData or saveData and disposed by the worker they start, so it is only
        /// valid while one operation runs.
        /// </summary>
        private static StorageContainer sContainer;
        //reads/saves data


        public static void addScore(int level, int ecoscore, bool coop, string name)
        {
            // Each name keeps one entry per table: an existing entry is raised only when its
            // stored score is not greater, otherwise the call does nothing. For example, stored
            // 1200 with new 900 stays 1200, and new 1500 replaces it with 1500 and re-sorts.
            if (coop) {    //co-op
                HighscoreEntry eTemp = new HighscoreEntry();
                eTemp.iScore = ecoscore;
                eTemp.sName = name;

                // Level -1 always means the overall table, so the coop flag makes no difference
                // there.
                if (level == -1) { //overall

                    bool bFound = false;
                    for (int i = 0; i < hsData.overallScores.scoreList.Count; i++)
                    {
                        if (hsData.overallScores.scoreList[i].sName == eTemp.sName)
                        {
                            bFound = true;

                            // Equal scores fall through and are rewritten, which still re-sorts
                            // the table.
                            if (hsData.overallScores.scoreList[i].iScore > eTemp.iScore) {
                                break;
                            }
                            hsData.overallScores.scoreList[i].iScore = eTemp.iScore;
                            hsData.overallScores.sort();
                            break;
                        }
                    }

                    // A new name is appended, and sort() is then relied on to place it by score.
                    if (!bFound)
                    {
                        hsData.overallScores.scoreList.Add(eTemp);
                        hsData.overallScores.sort();
                    }
                }
                else //coop
                {
                    bool bFound = false;
                    // Co-op scores are indexed by level, separately from levelScores.
                    for (int i = 0; i < hsData.coopScores[level].scoreList.Count; i++)
                    {
                        if (hsData.coopScores[level].scoreList[i].sName == eTemp.sName)
                        {
                            bFound = true;

                            if (hsData.coopScores[level].scoreList[i].iScore > eTemp.iScore)
                            {
                                break;
                            }
                            hsData.coopScores[level].scoreList[i].iScore = eTemp.iScore;
                            hsData.coopScores[level].sort();
                            break;
                        }
                    }

                    if (!bFound)
                    {
                        hsData.coopScores[level].scoreList.Add(eTemp);
                        hsData.coopScores[level].sort();
                    }
                }
            }
            else //normal
            {
                HighscoreEntry eTemp = new HighscoreEntry();
                eTemp.iScore = ecoscore;
                eTemp.sName = name;

                if (level == -1)
                { //overall

                    bool bFound = false;
                    for (int i = 0; i < hsData.overallScores.scoreList.Count; i++)
                    {
                        if (hsData.overallScores.scoreList[i].sName == eTemp.sName)
                        {
                            bFound = true;

                            if (hsData.overallScores.scoreList[i].iScore > eTemp.iScore)
                            {
                                break;
                            }
                            hsData.overallScores.scoreList[i].iScore = eTemp.iScore;
                            hsData.overallScores.sort();
                            break;
                        }
                    }

                    if (!bFound)
                    {
                        hsData.overallScores.scoreList.Add(eTemp);
                        hsData.overallScores.sort();
                    }
                }
                else
                { //non-coop
                    bool bFound = false;
                    // Single-player tables are indexed by level in levelScores.
                    for (int i = 0; i < hsData.levelScores[level].scoreList.Count; i++)
                    {
                        if (hsData.levelScores[level].scoreList[i].sName == eTemp.sName)
                        {
                            bFound = true;

                            if (hsData.levelScores[level].scoreList[i].iScore > eTemp.iScore)
                            {
                                break;
                            }

                            hsData.levelScores[level].scoreList[i].iScore = eTemp.iScore;
                            hsData.levelScores[level].sort();
                            break;
                        }
                    }

                    if (!bFound)
                    {
                        hsData.levelScores[level].scoreList.Add(eTemp);
                        hsData.levelScores[level].sort();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first maxEntries entries of the chosen table in the order sort() left them,
        /// capped at the table's size, so asking for 10 from a table of 4 gives 4. The array holds
        /// the same entry objects stored in the table, not copies.
        /// </summary>
        public static HighscoreEntry[] getScores(bool coop, int level, int maxEntries)
        {
            HighscoreEntry[] aryReturn = new HighscoreEntry[0];
            // Level -1 returns the overall table whatever coop is.
            if (level == -1) {//overall

                if (maxEntries > hsData.overallScores.scoreList.Count) {
                    maxEntries = hsData.overallScores.scoreList.Count;
                }

                // A negative maxEntries is not clamped, and creating an array with a negative
                // length throws.
                aryReturn = new HighscoreEntry[maxEntries];

                for (int i = 0; i < maxEntries; i++)
                {
                    aryReturn[i] = hsData.overallScores.scoreList[i];
                }
            }
            else if (coop)
            {
                if (maxEntries > hsData.coopScores[level].scoreList.Count)
                {
                    maxEntries = hsData.coopScores[level].scoreList.Count;
                }

                aryReturn = new HighscoreEntry[maxEntries];

                for (int i = 0; i < maxEntries; i++)
                {
                    aryReturn[i] = hsData.coopScores[level].scoreList[i];
                }
            }
            else {
                if (maxEntries > hsData.levelScores[level].scoreList.Count)
                {
                    maxEntries = hsData.levelScores[level].scoreList.Count;
                }

                aryReturn = new HighscoreEntry[maxEntries];

                for (int i = 0; i < maxEntries; i++)
                {
                    aryReturn[i] = hsData.levelScores[level].scoreList[i];
                }
            }

            return aryReturn;
        }


        public static bool scoresReady() { 
            return bOperationComplete;
        }

        /// <summary>
        /// Returns silently when no connected device is given or a load or save is already running;
        /// otherwise the table is replaced later on the worker thread.
        /// </summary>
        public static void loadData(StorageDevice device)
        {
            if (bOperationComplete)
            {

                if (device == null || !device.IsConnected)
                    return;

                // The worker reads from this container's path and disposes it.
                sContainer = device.OpenContainer("Drizzle");

                Notice.show(NoticeType.Scores,
                  PlayerController.getPlayer(0).playerGamer.PlayerIndex,
                  Strings.NoticeLoadingHigh);

                // Cleared before the thread starts so that scoresReady reports false at once and a
                // second call cannot start another worker.
                bOperationComplete = false;

                readwriteThread = new Thread(new ThreadStart(load));
                readwriteThread.Start();                
            }
        }

        //save here
        public static void saveData(StorageDevice device)
        {
            // In trial mode nothing is written and no notice is shown.
            if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode) { return; }

            if (bOperationComplete)
            {
                if (device == null || !device.IsConnected)
                    return;

                // The save worker writes into this container and disposes it when done.
                sContainer = device.OpenContainer("Drizzle");

                Notice.show(NoticeType.Scores,
                  PlayerController.getPlayer(0).playerGamer.PlayerIndex,
                  Strings.NoticeSavingHigh);

                bOperationComplete = false;

                readwriteThread = new Thread(new ThreadStart(save));
                readwriteThread.Start();

            }
        }

        //load Scores
        private static void load()
        {
            // The file name must match the one save writes.
            string filename = Path.Combine(sContainer.Path, "highscores.xml");

            // Check to see if the save exists.
            if (!File.Exists(filename)) {
                // If not, create a blank high score table.
                sContainer.Dispose();

                // With no saved file, the table starts seeded with one entry of 1000 under the
                // name "aG" for overall and for each of levels 0 to 6 in both modes.
                hsData = new HighScoreData();
                addScore(-1, 1000, false, "aG");
                for (int i = 0; i < 7; i++)
                {
                    addScore(i, 1000, false, "aG");
                    addScore(i, 1000, true, "aG");
                }
            } else {
                // Opened read-only; the stream is closed after deserialization whether it worked
                // or not.
                FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
                XmlSerializer formatter = new XmlSerializer(typeof(HighScoreData));
                
                try
                {
                    // Any exception from reading or parsing falls into the same seeding as a
                    // missing file, so a damaged file gives a fresh table instead of a crash.
                    hsData = (HighScoreData)formatter.Deserialize(fs);
                }
                catch (Exception)
                {
                    //This happens when the data is corrupt or can't be read
                    hsData = new HighScoreData();
                    addScore(-1, 1000, false, "aG");
                    for (int i = 0; i < 7; i++)
                    {
                        addScore(i, 1000, false, "aG");
                        addScore(i, 1000, true, "aG");
                    }
                }

                // The stream is closed before the container is disposed.
                fs.Flush();
                fs.Close();

                sContainer.Dispose();
            }

            // The notice is hidden on both paths, after hsData has been assigned.
            Notice.hide(NoticeType.Scores,
                PlayerController.getPlayer(0).playerGamer.PlayerIndex,
                Strings.NoticeLoadedHigh);

            // Set last so that callers polling scoresReady see the new table.
            bOperationComplete = true;
        }

        //save Scores
        private static void save()
        {
            // Same name and container path that load reads from.
            string filename = Path.Combine(sContainer.Path, "highscores.xml");

            // Delete it so that we can create one fresh
            if (File.Exists(filename))
                File.Delete(filename);

            // The old file is deleted first, so the new file holds only this serialization of
            // hsData.
            FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
            XmlSerializer formatter = new XmlSerializer(typeof(HighScoreData));
            formatter.Serialize(fs, hsData);

            fs.Flush();
            fs.Close();

            // The container is disposed only after the stream is closed, so the write is complete
            // before the container is released.
            sContainer.Dispose();

            Notice.hide(NoticeType.Scores,
                        PlayerController.getPlayer(0).playerGamer.PlayerIndex,
                        Strings.NoticeSavedHigh);

            // Reopens the manager for the next load or save.
            bOperationComplete = true;
                            
        }


    }
}
