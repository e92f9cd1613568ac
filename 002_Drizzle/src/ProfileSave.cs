/*
 * Runs a profile save on a background thread while a warning tooltip sits in the middle of the
 * screen. saveAllProfiles shows the warning, raises bIsSaving and starts a thread running save.
 * That thread writes the profiles, hides the tooltip and clears the flag. The update method has to
 * keep being called in the meantime so the tooltip's state keeps advancing.
 */
using System.Threading;
using Microsoft.Xna.Framework;
using SynoRel;
using Drizzle_Xbox_360.Localization;

namespace Drizzle_Xbox_360
{
    public static class ProfileSave
    {
        static bool bIsSaving = false;
        static Thread writeThread;

        public static void initialise()
        {
        }

        public static bool isSaving()
        {
            return bIsSaving;
        }

        public static void saveAllProfiles()
        {
            // Trial mode never saves, and a call made while a save is still running returns at
            // once.
            if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                return;

            if (bIsSaving)
                return;

            ToolTip.setTextBackground(ContentLoader.getTexture("MessageBoxError"));
            ToolTip.setTextBGPosition(new Vector2(
                GameHelper.getScreenWidth() / 2 - ContentLoader.getTexture("MessageBoxError").Width / 2,
                GameHelper.getScreenHeight() / 2 - ContentLoader.getTexture("MessageBoxError").Height / 2));
            ToolTip.show(100000, Strings.SaveWarning);
            // The flag is set before the thread starts, so a second call made before save finishes
            // returns at the check above.
            bIsSaving = true;

            writeThread = new Thread(save);
            writeThread.Start();
        }

        public static void update(float time)
        {
            ToolTip.updateState(time);
        }

        public static void render()
        {
        }

        static void save()
        {
            PlayerController.saveProfilesNow();
            ToolTip.hide();
            bIsSaving = false;
        }

    }
}
