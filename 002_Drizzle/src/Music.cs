/*
 * Drives background music from the game state. update, called repeatedly, picks either menu music
 * or a layered set of game cues and stops the other set. The game set is a rhythm track plus three
 * happy and three sad layers. The play helpers only start cues that are missing or stopped and
 * resume paused ones, so repeated calls leave running cues alone. updateMusicState turns a 0 to 1
 * value into per-layer volumes. Both it and setMusicVolume send those volumes, scaled by the music
 * volume, to the audio engine's global variables.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace Drizzle_Xbox_360
{
    public static class Music
    {
        #region Declaration Section

        // Track stuff.
        static Cue menuMusic, happy1, happy2, happy3, sad1, sad2, sad3, rythmn;

        /// <summary>
        /// Per-layer volumes from 0 to 1, kept so setMusicVolume can send them again at a new
        /// volume.
        /// </summary>
        static float happy1vol, happy2vol, happy3vol, sad1vol, sad2vol, sad3vol;
        static float fMusicVolume = 1f;

        #endregion

        #region Programmable Procedures

        /// <summary>
        /// Initialise method - nothing at the moment.
        /// </summary>
        public static void initialise()
        {
        }

        public static void update()
        {
            // Because update runs repeatedly, each branch must tolerate repeats, and the play and
            // stop helpers do.
            switch (StateManager.getCurrentState())
            {
                case GameState.Intro:
                    stopGameMusic();
                    playMenuMusic();
                    break;

                case GameState.ProfileSelection:
                    stopGameMusic();
                    playMenuMusic();
                    break;

                case GameState.Loading:
                    stopAllMusic();
                    break;

                case GameState.Menu:
                    // The Credits and Exit menu screens play the game layers with the mood forced
                    // fully happy.
                    if (GameMenu.state == GameMenuState.Credits || GameMenu.state == GameMenuState.Exit)
                    {
                        stopMenuMusic();
                        updateMusicState(1f);
                        playGameMusic();
                    }
                    else
                    {
                        stopGameMusic();
                        playMenuMusic();
                    }
                    break;

                case GameState.Tutorial:
                    stopMenuMusic();
                    playGameMusic();
                    break;

                case GameState.InGame:
                    stopMenuMusic();
                    playGameMusic();
                    break;

                // Paused also calls playGameMusic, which resumes any layer that pause() left
                // paused.
                case GameState.Paused:
                    stopMenuMusic();
                    playGameMusic();
                    break;

                case GameState.GameOver:
                    stopAllMusic();
                    break;

                // The multiplayer menu leaves whatever is playing untouched.
                case GameState.MultiplayerMenu:
                    break;
            }
        }
        public static void updateMusicState(float percentage)
        {
            // A value of exactly 0.5 falls to the sad branch with amt 0, which silences every
            // layer.
            if (percentage > 0.5f)
            {
                // 50-100% Happy
                sad1vol = 0f;
                sad2vol = 0f;
                sad3vol = 0f;

                // amt runs from 0 to 3 across 0.5 to 1, and the layers fill one after another.
                // Example: 0.75 gives amt 1.5, so happy1 is 1, happy2 is 0.5 and happy3 is 0.
                // Above 1, happy3 goes past 1.
                float amt = ((percentage - 0.5f) / 0.5f) * 3f;

                if (amt >= 1f)
                {
                    happy1vol = 1f; // 1

                    if (amt >= 2f)
                    {
                        happy2vol = 1f; // 2
                        happy3vol = amt - 2f; // 3
                    }
                    else
                    {
                        happy2vol = amt - 1f; // 2
                        happy3vol = 0f;
                    }
                }
                else
                {
                    happy1vol = amt; // 1
                    happy2vol = 0f;
                    happy3vol = 0f;
                }
            }
            else
            {
                // 0-50% Sad
                happy1vol = 0f;
                happy2vol = 0f;
                happy3vol = 0f;

                // This mirrors the happy side, but sad2 and sad3 rise together: 0.25 gives amt
                // 1.5, so sad1 is 1 and sad2 and sad3 are 0.5. Below 0, amt passes 3 and all three
                // stay at 1.
                float amt = ((0.5f - percentage) / 0.5f) * 3f;

                if (amt >= 1f)
                {
                    sad1vol = 1f; // 1

                    if (amt >= 2f)
                    {
                        sad2vol = 1f; // 2
                        sad3vol = 1f; // 3
                    }
                    else
                    {
                        sad2vol = amt - 1f; // 2
                        sad3vol = amt - 1f; // 3
                    }
                }
                else
                {
                    sad1vol = amt; // 1
                    sad2vol = 0f;
                    sad3vol = 0f;
                }
            }

            // The engine variables take 0 to 100 at full music volume. For example, happy2vol 0.5
            // with volume 0.8 sends 40.
            DrizzleGame.audioEngine.SetGlobalVariable("Happy1Volume", happy1vol * fMusicVolume * 100);
            DrizzleGame.audioEngine.SetGlobalVariable("Happy2Volume", happy2vol * fMusicVolume * 100);
            DrizzleGame.audioEngine.SetGlobalVariable("Happy3Volume", happy3vol * fMusicVolume * 100);
            DrizzleGame.audioEngine.SetGlobalVariable("Sad1Volume", sad1vol * fMusicVolume * 100);
            DrizzleGame.audioEngine.SetGlobalVariable("Sad2Volume", sad2vol * fMusicVolume * 100);
            DrizzleGame.audioEngine.SetGlobalVariable("Sad3Volume", sad3vol * fMusicVolume * 100);
        }

        public static void setMusicVolume(float volume)
        {
            fMusicVolume = volume;
            // The volume is applied both to the Music category and to the layer variables below.
            DrizzleGame.audioEngine.GetCategory("Music").SetVolume(fMusicVolume);
            DrizzleGame.audioEngine.SetGlobalVariable("Happy1Volume", happy1vol * fMusicVolume * 100);
            DrizzleGame.audioEngine.SetGlobalVariable("Happy2Volume", happy2vol * fMusicVolume * 100);
            DrizzleGame.audioEngine.SetGlobalVariable("Happy3Volume", happy3vol * fMusicVolume * 100);
            DrizzleGame.audioEngine.SetGlobalVariable("Sad1Volume", sad1vol * fMusicVolume * 100);
            DrizzleGame.audioEngine.SetGlobalVariable("Sad2Volume", sad2vol * fMusicVolume * 100);
            DrizzleGame.audioEngine.SetGlobalVariable("Sad3Volume", sad3vol * fMusicVolume * 100);
        }

        /// <summary>
        /// This method attempts to play the menu music.
        /// </summary>
        private static void playMenuMusic()
        {

            // A stopped XACT cue can't be replayed, so a fresh one is fetched from the sound bank.
            // A cue that is already playing is left alone.
            if (menuMusic == null || menuMusic.IsStopped)
            {
                menuMusic = DrizzleGame.soundBank.GetCue("Menu");
                menuMusic.Play();
            }
            else if (menuMusic.IsPaused)
                menuMusic.Resume();
        }

        private static void stopMenuMusic()
        {
            if (menuMusic != null)
            {
                menuMusic.Stop(AudioStopOptions.Immediate);
                // Clearing the field makes the next playMenuMusic fetch a new cue.
                menuMusic = null;
            }
        }

        private static void playGameMusic()
        {
            // All seven game cues follow the same pattern, so any that are missing all start in
            // this one call.
            if (rythmn == null || rythmn.IsStopped)
            {
                rythmn = DrizzleGame.soundBank.GetCue("Rhythm");
                rythmn.Play();
            }
            else if (rythmn.IsPaused)
                rythmn.Resume();

            if (happy1 == null || happy1.IsStopped)
            {
                happy1 = DrizzleGame.soundBank.GetCue("happy1");
                happy1.Play();
            }
            else if (happy1.IsPaused)
                happy1.Resume();

            if (happy2 == null || happy2.IsStopped)
            {
                happy2 = DrizzleGame.soundBank.GetCue("happy2");
                happy2.Play();
            }
            else if (happy2.IsPaused)
                happy2.Resume();

            if (happy3 == null || happy3.IsStopped)
            {
                happy3 = DrizzleGame.soundBank.GetCue("happy3");
                happy3.Play();
            }
            else if (happy3.IsPaused)
                happy3.Resume();

            if (sad1 == null || sad1.IsStopped)
            {
                sad1 = DrizzleGame.soundBank.GetCue("sad1");
                sad1.Play();
            }
            else if (sad1.IsPaused)
                sad1.Resume();

            if (sad2 == null || sad2.IsStopped)
            {
                sad2 = DrizzleGame.soundBank.GetCue("sad2");
                sad2.Play();
            }
            else if (sad2.IsPaused)
                sad2.Resume();

            if (sad3 == null || sad3.IsStopped)
            {
                sad3 = DrizzleGame.soundBank.GetCue("sad3");
                sad3.Play();
            }
            else if (sad3.IsPaused)
                sad3.Resume();
        }

        private static void stopGameMusic()
        {
            if (rythmn != null)
            {
                rythmn.Stop(AudioStopOptions.Immediate);
                rythmn = null;
            }

            if (sad1 != null)
            {
                sad1.Stop(AudioStopOptions.Immediate);
                sad1 = null;
            }

            if (sad2 != null)
            {
                sad2.Stop(AudioStopOptions.Immediate);
                sad2 = null;
            }

            if (sad3 != null)
            {
                sad3.Stop(AudioStopOptions.Immediate);
                sad3 = null;
            }

            if (happy1 != null)
            {
                happy1.Stop(AudioStopOptions.Immediate);
                happy1 = null;
            }

            if (happy2 != null)
            {
                happy2.Stop(AudioStopOptions.Immediate);
                happy2 = null;
            }

            if (happy3 != null)
            {
                happy3.Stop(AudioStopOptions.Immediate);
                happy3 = null;
            }

            // The stored volumes reset to 0 but reach the engine only when updateMusicState or
            // setMusicVolume next runs.
            happy3vol = 0f;
            happy2vol = 0f;
            happy1vol = 0f;
            sad3vol = 0f;
            sad2vol = 0f;
            sad1vol = 0f;
        }

        /// <summary>
        /// This method stops all the sounds that are playing.
        /// </summary>
        private static void stopAllMusic()
        {
            stopMenuMusic();
            stopGameMusic();
        }

        /// <summary>
        /// This method pauses the playback of the current cue.
        /// </summary>
        public static void pause()
        {
            // Every cue held is paused. A later update in a state that plays music resumes them
            // through the play helpers.
            if (rythmn != null)
            {
                rythmn.Pause();
            }

            if (sad1 != null)
            {
                sad1.Pause();
            }

            if (sad2 != null)
            {
                sad2.Pause();
            }

            if (sad3 != null)
            {
                sad3.Pause();
            }

            if (happy1 != null)
            {
                happy1.Pause();
            }

            if (happy2 != null)
            {
                happy2.Pause();
            }

            if (happy3 != null)
            {
                happy3.Pause();
            }

            if (menuMusic != null)
            {
                menuMusic.Pause();
            }
        }

        /// <summary>
        /// This method shuts down certain aspects of the music class.
        /// </summary>
        public static void shutDown()
        {
            stopAllMusic();
        }
        #endregion
    }
}
