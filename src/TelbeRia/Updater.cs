/*
 * Downloads a version string from a URL and compares it with the current one. Any difference,
 * older or newer, counts as an update, and the fetched string is returned either way.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TelbeRia
{
    public static class Updater
    {
        public static async Task<(bool update, string new_version)> CheckVersion(string url, string current_version)
        {
            string new_version;
            
            using (WebClient client = new WebClient())
            {
                // A download failure throws through the returned task.
                new_version = await client.DownloadStringTaskAsync(url);
            }
            
            // Only line feeds are removed before the exact comparison, so "1.2\n" equals "1.2".
            new_version = new_version.Replace("\n", string.Empty);

            if (current_version != new_version)
            {
                return (true, new_version);
            }
            else
            {
                return (false, new_version);
            }
        }
    }
}
