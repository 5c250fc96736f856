/*
 * Per-frame state machine that keeps a storage device selected. While none is held it opens the
 * system device selector, collects the result once the async call completes, and asks again after
 * a message box when the user picked nothing or the device was removed. MyGame.Update calls Update
 * every active frame and waits for Device before loading or saving.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace TorteRa
{
    static class MyStorageDevice
    {
        public static StorageDevice Device = null;
        static private IAsyncResult StorageDeviceSelectorResult;
        static private bool StartRequestStorageDevice = false;
        /// <summary>
        /// True between BeginShowSelector and EndShowSelector, so only one selector request is open
        /// at a time.
        /// </summary>
        static private bool NowRequestingStorageDevice = false;

        public static void Update()
        {
            if (Device == null)
            {
                StartRequestStorageDevice = true;
            }

            // Whenever the device is not connected mark it as unselected.
            if (Device != null && !Device.IsConnected && !Guide.IsVisible)
            {
                // A removed device is dropped and a new selection requested; the Guide check keeps
                // the box from opening over another Guide screen.
                Guide.BeginShowMessageBox(Texts.DeviceRemovedMessageBox_Title, Texts.DeviceRemovedMessageBox_Text, new string[] { Texts.OKMessageBox_Button }, 0, MessageBoxIcon.Error, null, null);
                Device = null;
                StartRequestStorageDevice = true;
            }

            if (StartRequestStorageDevice && !NowRequestingStorageDevice && !Guide.IsVisible)
            {
                NowRequestingStorageDevice = true;
                // Asks for room for 200 * 1024 = 204800 bytes in one directory.
                StorageDeviceSelectorResult = StorageDevice.BeginShowSelector(200 * 1024, 1, null, null);
            }

            // See if something changed during the last frame
            if (NowRequestingStorageDevice && StorageDeviceSelectorResult.IsCompleted)
            {
                Device = StorageDevice.EndShowSelector(StorageDeviceSelectorResult);
                NowRequestingStorageDevice = false;

                if (Device == null)
                {
                    Guide.BeginShowMessageBox(Texts.DeviceMessageBox_Title, Texts.DeviceMessageBox_Text, new string[] { Texts.OKMessageBox_Button }, 0, MessageBoxIcon.Error, null, null);
                }
                else
                {
                    //Once we have a storage device, don't ask for one any more
                    StartRequestStorageDevice = false;
                }
            }
        }

    }
}
