/*
 * Loads JSON language files into a dictionary keyed by file name and resolves dotted text IDs
 * against them. LoadResources has to run first, because it fills the dictionary that GetText reads
 * when it picks the current language's pack or the default one. GetText walks the ID one segment
 * at a time through FetchTextFromLangObject, which uses GetProperty to read each member at run
 * time. Text that is missing falls back to the default pack and then to the ID itself.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using NativeBridge;

namespace App.Background {

    public class LanguageText : TextProviderBase {
        private readonly ILanguageSource _appconf;
        private readonly IResourceProvider _fs;
        private readonly ITextFormatter _serializer;
        private readonly ILogger _logger;

        private readonly string[] jsonFilePaths = { 
            "/AppCode/langs/en.json",
            "/AppCode/langs/languagepack.json"
        };

        /// <summary>
        /// Keys are file names with the directory prefix stripped, such as "en.json", so the
        /// language settings only match when they hold names in that form.
        /// </summary>
        private Dictionary<string, dynamic> languagePack = new Dictionary<string, dynamic>();

        public LanguageText(ILanguageSource appconf, IResourceProvider fs, ITextFormatter serializer, ILogger logger) {
            _appconf = appconf;
            _fs = fs;
            _serializer = serializer;
            _logger = logger;
        }

        public bool LoadResources() {
            bool result = true;

            // A missing file only logs a warning and sets the result to false, and later files
            // still load, so a false return can still leave some packs usable.
            foreach (string path in jsonFilePaths) {
                Stream stream = _fs.OpenReadStream(path);
                if (stream != null) {
                    StreamReader reader = new StreamReader(stream);
                    // For "/AppCode/langs/en.json" the key becomes "en.json", and loading the same
                    // path again replaces the earlier pack.
                    this.languagePack[path.Replace("/AppCode/langs/", "")] = _serializer.Deserialize(reader.ReadToEnd());
                    reader.Dispose();
                } else {
                    _logger.WarnFormat("Failed to load language file {0} from AppCode, core or aws directories.", path);
                    result = false;
                }
            }
            return result;
        }

        public override string GetText(string textId) {
            // Does the language pack include the user current language.
            dynamic pack;
            if (this.languagePack.ContainsKey(_appconf.current_language)) {
                pack = this.languagePack[_appconf.current_language];
            } else {
                _logger.WarnFormat("Language set to {0} which has not been loaded.  Falling back to en.json", _appconf.current_language);
                pack = this.languagePack[_appconf.default_language];
            }

            string output = this.FetchTextFromLangObject(pack, textId);

            if (string.IsNullOrEmpty(output)) {
                _logger.WarnFormat("{0} could not be found in {1}, Failling back to default language pack {2}.", textId, textId);
                // The second lookup uses the default pack, and if that also gives null or empty
                // text, the ID itself is returned instead of null.
                output = this.FetchTextFromLangObject(this.languagePack[_appconf.default_language], textId);
                if (string.IsNullOrEmpty(output)) {
                    output = textId;
                }
            }

            return output;
        }

        private string FetchTextFromLangObject(object langObject, string textId) {
            try {
                // For "menu.file.open" the walk reads menu, then file from that value, then open,
                // and returns the last value as text, while a null at any step gives null.
                string[] parts = textId.Split('.');
                if (parts.Length >= 1) {
                    dynamic item = langObject;
                    for (int i = 0; i < parts.Length; i++) {
                        string s = parts[i];
                        item = GetProperty(item, s);
                        if (item == null) {
                            _logger.WarnFormat("Failed to get {0} from food object.", textId);
                            return null;
                        }
                        if (i == parts.Length - 1) {
                            return item.ToString();
                        }
                        continue;
                    }
                }
            }
            catch(Exception e) {
                _logger.WarnFormat("Text ID '{0}' was not found in language file or default languagefile.", e, textId);
            }
            return null;
        }

        static object GetProperty(object target, string name) {
            // Builds a call site that reads target.name the way a dynamic member access would,
            // bound against the runtime type of target, and a new site is built on every call.
            CallSite<Func<CallSite, object, object>> site = CallSite<Func<CallSite, object, object>>.Create(
                Binder.GetMember(CSharpBinderFlags.None, name, target.GetType(),
                    new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            return site.Target(site, target);
        }

    }
}
