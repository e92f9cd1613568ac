/*
 * Loads and saves a PlayerData profile as an XML file named after the given name. The file lives
 * in a storage container called Drizzle on a device that callers pick and pass in through
 * setDevice. Each load or save opens the container itself and disposes it before returning
 * normally, so no container is kept open between successful calls. Load falls back to a fresh
 * default profile when the device is missing or disconnected, the container cannot be opened, the
 * file is absent or its contents fail to deserialize. Both methods report device and file failures
 * through game notices.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;

namespace Drizzle_Xbox_360
{
    public class SaveData
    {
        private StorageDevice storageDevice;
        private StorageContainer storageContainer;

        public void setDevice(StorageDevice dev)
        {
            storageDevice = dev;
        }
        public StorageDevice getDevice()
        {
            return storageDevice;
        }

        /// <summary>
        /// Only checks that a device was set, not that it is still connected; load and save check
        /// the connection themselves.
        /// </summary>
        public bool deviceSelected()
        {
            if (storageDevice == null)
            {
                return false;
            }
            return true;
        }

        public PlayerData loadCareer(string name)
        {
            // A null or disconnected device goes straight to the disconnect notice in the else
            // branch.
            if ((storageDevice != null) && storageDevice.IsConnected)
            {
                try
                {
                    if (storageDevice != null)
                    {
                        storageContainer = storageDevice.OpenContainer("Drizzle");
                    }
                    else
                    {
                        return new PlayerData();
                    }
                }
                catch
                {
                    // If the container cannot be opened, a default profile is returned before any
                    // file is touched.
                    return new PlayerData();
                }

                string filename = Path.Combine(storageContainer.Path, name + ".xml");

                if (!File.Exists(filename))
                {
                    storageContainer.Dispose();
                    // A missing file is not treated as an error: a new player simply gets a
                    // default profile.
                    return new PlayerData();
                }

                FileStream fileStream = new FileStream(filename, FileMode.Open);
                XmlSerializer serializer = new XmlSerializer(typeof(PlayerData));
                // Created before deserializing, so if Deserialize throws, this default instance is
                // the one returned.
                PlayerData loadedData = new PlayerData();
                try
                {
                    loadedData = (PlayerData)serializer.Deserialize(fileStream);
                }
                catch (Exception)
                {
                    //Save file load fail
                    DrizzleGame.showProfileLoadFail();
                    Notice.hide(NoticeType.Profile);
                    fileStream.Flush();
                    fileStream.Close();
                    storageContainer.Dispose();
                    //Return empty profile for safety
                    return loadedData;
                }

                fileStream.Flush();
                fileStream.Close();

                storageContainer.Dispose();

                return loadedData;
            }
            else
            {
                DrizzleGame.showDeviceDisconnected();
                if (storageContainer != null)
                {
                    storageContainer.Dispose();
                }
                return new PlayerData();
            }
        }

        /// <summary>
        /// Replaces the named profile file with the serialized data. On a null or disconnected
        /// device it only shows the notice and writes nothing.
        /// </summary>
        public void saveCareer(string name, PlayerData data)
        {
            if ((storageDevice != null) && storageDevice.IsConnected)
            {
                if (storageDevice != null)
                {
                    storageContainer = storageDevice.OpenContainer("Drizzle");
                }
                else
                {
                    return;
                }

                string filename = Path.Combine(storageContainer.Path, name + ".xml");

                // Written in memory first, so that the previous save goes only for a whole one
                MemoryStream memoryStream = new MemoryStream();
                XmlSerializer serializer = new XmlSerializer(typeof(PlayerData));
                try
                {
                    serializer.Serialize(memoryStream, data);
                    if (File.Exists(filename))
                    {
                        File.Delete(filename);
                    }
                    File.WriteAllBytes(filename, memoryStream.ToArray());
                }
                catch (Exception)
                {
                    //Save file save fail
                    DrizzleGame.showProfileSaveFail();
                    // The save-failure notice is shown and the profile notice hidden; the memory
                    // stream and container are still closed below.
                    Notice.hide(NoticeType.Profile);
                }

                memoryStream.Flush();
                memoryStream.Close();

                // Closing the container ends this save; the next load or save opens a new one.
                storageContainer.Dispose();
            }
            else
            {
                // Any container left from an earlier call is disposed here as well.
                DrizzleGame.showDeviceDisconnected();
                if (storageContainer != null)
                {
                    storageContainer.Dispose();
                }
            }
        }
    }
}
