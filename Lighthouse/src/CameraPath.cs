/*
 * Drives a scripted camera tour. The constructor fills an ordered list of waypoint settings and
 * places the camera on the first one. Each frame, Update advances the current setting's clock. It
 * then either moves the camera linearly from that setting's start values to its end values, or
 * holds the camera there for its idle time. After that it moves on to the next setting. Update
 * returns false once the last setting has finished both its travel and its idle time.
 */
namespace Lighthouse.Window
{
    using Nostalgia.Objects.SceneObjects;
    using OpenTK;
    using System;
    using System.Collections.Generic;

    internal class CameraPath
    {
        /// <summary>
        /// The camera being driven; every change to it is followed by Refresh.
        /// </summary>
        private Camera camera;
        private CameraSetting currentSetting;
        /// <summary>
        /// Settings still to play, in order; the current one is always the front entry, and
        /// finished ones are removed.
        /// </summary>
        private List<CameraSetting> settings = new List<CameraSetting>();

        internal CameraPath(Camera camera)
        {
            this.camera = camera;

            // DurationToArrival is 0, so the first Update calls take the hold branch at once and
            // the opening view stays still for 10000 ms.
            this.settings.Add(new CameraSetting
            {
                OriginEnd = new Vector4(-33.08794f, 4.074f, 14.39489f, 1f),
                IdleTime = 10000.0,
                YawEnd = 1.188281f,
                PitchEnd = -0.002929688f,
                DurationToArrival = 0.0
            });
            this.settings.Add(new CameraSetting
            {
                OriginEnd = new Vector4(-29.09078f, 4.178164f, -16.28762f, 1f),
                IdleTime = 0.0,
                YawEnd = 2.170313f,
                PitchEnd = 0.04980469f,
                DurationToArrival = 12000.0
            });
            this.settings.Add(new CameraSetting
            {
                OriginEnd = new Vector4(0.9f, 2.3f, -26.5f, 1f),
                IdleTime = 0.0,
                YawEnd = 3.1f,
                PitchEnd = 0f,
                DurationToArrival = 10000.0
            });
            this.settings.Add(new CameraSetting
            {
                OriginEnd = new Vector4(28.1f, 2.3f, -4.2f, 1f),
                IdleTime = 0.0,
                YawEnd = 4.6f,
                PitchEnd = 0f,
                DurationToArrival = 11000.0
            });
            this.settings.Add(new CameraSetting
            {
                OriginEnd = new Vector4(17.7f, 1.8f, 8f, 1f),
                IdleTime = 0.0,
                YawEnd = 5.4f,
                PitchEnd = -0.1f,
                DurationToArrival = 8000.0
            });
            this.settings.Add(new CameraSetting
            {
                OriginEnd = new Vector4(-3.4f, 1.9f, 26.8f, 1f),
                IdleTime = 0.0,
                YawEnd = 6.3f,
                PitchEnd = 0f,
                DurationToArrival = 8000.0
            });
            this.settings.Add(new CameraSetting
            {
                OriginEnd = new Vector4(-20.5f, 1.9f, 16f, 1f),
                IdleTime = 2000.0,
                YawEnd = 7.3f,
                PitchEnd = 0f,
                DurationToArrival = 8000.0
            });
            this.settings.Add(new CameraSetting
            {
                OriginEnd = new Vector4(1.8f, 2.9f, -4.7f, 1f),
                IdleTime = 0.0,
                YawEnd = 8.1f,
                PitchEnd = 0.2f,
                DurationToArrival = 11000.0
            });
            this.settings.Add(new CameraSetting
            {
                OriginEnd = new Vector4(5.6f, 2.9f, -7.2f, 1f),
                IdleTime = 0.0,
                YawEnd = 9.6f,
                PitchEnd = 0f,
                DurationToArrival = 5000.0
            });
            this.settings.Add(new CameraSetting
            {
                OriginEnd = new Vector4(7.8f, 4.7f, -5.3f, 1f),
                IdleTime = 10000.0,
                YawEnd = 10.5f,
                PitchEnd = -0.2f,
                DurationToArrival = 10000.0
            });
            // Subtracting 2π gives a smaller yaw than the previous 10.5; yaw is interpolated
            // without wrapping, so the camera turns back by the numeric difference.
            this.settings.Add(new CameraSetting
            {
                OriginEnd = new Vector4(3.5f, 4.7f, -4.5f, 1f),
                IdleTime = 4000.0,
                YawEnd = 14.3f - 2 * Convert.ToSingle(Math.PI),
                PitchEnd = 0f,
                DurationToArrival = 5500.0
            });
            this.settings.Add(new CameraSetting
            {
                OriginEnd = new Vector4(4.1f, 5.6f, -4f, 1f),
                IdleTime = 7000.0,
                YawEnd = 14.3f - 2 * Convert.ToSingle(Math.PI),
                PitchEnd = 0f,
                DurationToArrival = 5000.0
            });
            // Adding 4π keeps the target above the previous yaw, so the final move turns forward
            // rather than back.
            this.settings.Add(new CameraSetting
            {
                OriginEnd = new Vector4(19.2f, 1.8f, 10.2f, 1f),
                IdleTime = 14000.0,
                YawEnd = -0.8f + 4 * Convert.ToSingle(Math.PI),
                PitchEnd = 0f,
                DurationToArrival = 15000.0
            });
            // The start fields of the first setting are never set; only its end values are used,
            // to place the camera directly.
            this.currentSetting = this.settings[0];
            this.camera.Pitch = this.currentSetting.PitchEnd;
            this.camera.Yaw = this.currentSetting.YawEnd;
            this.camera.Origin = this.currentSetting.OriginEnd;
            this.camera.Refresh();
        }

        /// <summary>
        /// The frame time is in seconds and is scaled to milliseconds to match the setting times.
        /// </summary>
        internal bool Update(FrameEventArgs e)
        {
            this.currentSetting.ElapsedTime += e.Time * 1000.0;
            double remaining = this.currentSetting.DurationToArrival - this.currentSetting.ElapsedTime;
            // Travel has finished: either hold the final pose or switch settings.
            if (remaining <= 0.0)
            {
                // Holding lasts while elapsed time is under DurationToArrival plus IdleTime; for
                // the last setting that means until 15000 + 14000 = 29000 ms.
                if ((remaining + this.currentSetting.IdleTime) > 0.0)
                {
                    return true;
                }
                this.settings.Remove(this.currentSetting);
                // The tour is over when no settings remain; the camera keeps its last pose.
                if (this.settings.Count <= 0)
                {
                    return false;
                }
                // The next setting starts from where the previous one ended, so each move is
                // continuous. The frame that switches adds no time to the new setting.
                CameraSetting previousSetting = this.currentSetting;
                this.currentSetting = this.settings[0];
                this.currentSetting.PitchStart = previousSetting.PitchEnd;
                this.currentSetting.YawStart = previousSetting.YawEnd;
                this.currentSetting.OriginStart = previousSetting.OriginEnd;
                this.camera.Pitch = this.currentSetting.PitchStart;
                this.camera.Yaw = this.currentSetting.YawStart;
                this.camera.Origin = this.currentSetting.OriginStart;
                this.camera.Refresh();
                return true;
            }
            // This branch runs only while remaining > 0, so DurationToArrival is positive here.
            // For example, 3000 ms into the 12000 ms second setting, progress is 0.25 and yaw is
            // 1.188281 + 0.25 × (2.170313 − 1.188281) = 1.433789.
            float progress = Convert.ToSingle(this.currentSetting.ElapsedTime / this.currentSetting.DurationToArrival);
            this.camera.Pitch = this.currentSetting.PitchStart + (progress * (this.currentSetting.PitchEnd - this.currentSetting.PitchStart));
            this.camera.Yaw = this.currentSetting.YawStart + (progress * (this.currentSetting.YawEnd - this.currentSetting.YawStart));
            // Origins are interpolated component-wise, and W stays 1 since both ends have W = 1.
            this.camera.Origin = this.currentSetting.OriginStart + (progress * (this.currentSetting.OriginEnd - this.currentSetting.OriginStart));
            this.camera.Refresh();
            return true;
        }
    }
}
