// Settings of the signing service stand-in (see SignServer.cs), read from settings.json.
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;

namespace AdobeSignServer
{
    public class Settings
    {
        public int Port { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string RefreshToken { get; set; }
        public int AccessTokenLifetimeSeconds { get; set; }
        public int ProcessingDelayMilliseconds { get; set; }
        /// <summary>
        /// Names of the library documents (templates) the service holds; each gets an id at start.
        /// </summary>
        public List<string> LibraryDocuments { get; set; }

        public static Settings Load(string path)
        {
            return JsonConvert.DeserializeObject<Settings>(File.ReadAllText(path));
        }
    }
}
