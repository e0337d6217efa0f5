// Stand-in for ApplicationUpdater.AppUpdater, the maker's update client, which can't be had here.
// There is no update server: it always reports that no update is available and changes nothing.
using System;

namespace ApplicationUpdater
{
    public class AppUpdater : IDisposable
    {
        public string Url { get; set; }
        public long ClientId { get; set; }
        public string ClientSecret { get; set; }
        public Version DbVersion { get; set; }
        public bool ForceUpdate { get; set; }
        public bool ManualUpdate { get; set; }

        /// <summary>
        /// Runs an update when one is available; returns whether one ran.
        /// </summary>
        public bool Start()
        {
            return CheckForUpdates();
        }

        public bool CheckForUpdates()
        {
            return false;
        }

        public void Dispose()
        {
        }
    }
}
