/*
 * Finds one application's section name, an ID value and an FW_ID value inside the VCNINFO.INI
 * entry of an archive and returns them as an ApplicationInfo. ReadApplicationByTarget goes through
 * the IniFile parser: it collects the ApplicationN keys of the Applications section, then picks a
 * section either because it is the only one or because its Target value matches.
 * ReadApplicationInfo scans the raw text line by line for a numbered application instead. The two
 * readers share no state and can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using GARDEZO.Core.Platform.IO.Compression;
namespace App {
/// <summary>
/// Plain holder for the three strings. Any field whose key was not found stays null.
/// </summary>
internal class ApplicationInfo {
    private string fileName;
    private string applicationDriveType;
    private string applicationFwId;
    public ApplicationInfo() {
    }
    public string FileName {
        get {
            return fileName;
        }
        set {
            fileName = value;
        }
    }
    public string ApplicationDriveType {
        get {
            return applicationDriveType;
        }
        set {
            applicationDriveType = value;
        }
    }
    public string ApplicationFwId {
        get {
            return applicationFwId;
        }
        set {
            applicationFwId = value;
        }
    }
}
internal static class TalsatorInfoReader {
    private const string ApplicationLineFormat = "Application{0}=";
    private const string TargetLinePrefix = "Target=";
    private const string FwIdLinePrefix = "FW_ID=";
    internal const string InfoFileName = "VCNINFO.INI";
    private const string ApplicationsSection = "Applications";
    private const string ApplicationKeyFormat = "Application{0}";
    private const string AppIdKey = "AppId";
    private const string FwIdKey = "FW_ID";
    private const string TargetKey = "Target";
    /// <summary>
    /// Returns null when the archive has no VCNINFO.INI entry or when no application section is
    /// chosen.
    /// </summary>
    public static ApplicationInfo ReadApplicationByTarget(IArchive archive, string target) {
        ApplicationInfo info = new ApplicationInfo();
        IArchiveEntry entry = archive.GetEntry("VCNINFO.INI");
        if (entry == null) {
            return null;
        }
        IniFile ini = new IniFile(entry.Content, "Applications");
        List<string> applications = new List<string>();
        // Reads Application1 to Application9 and stops at the first missing key. If keys 1 to 3
        // exist and 4 is absent, the list has 3 names; Application10 and later are never read.
        for (int i=1;
i < 10; i++) {
            string application = ini.GetString("Applications", string.Format("Application{0}", i), null);
            if (application == null) {
                break;
            }
            applications.Add(application);
        }
        string selected = null;
        // A single listed application is chosen without checking its Target. With zero
        // applications the foreach below does nothing, so the method returns null.
        if (applications.Count == 1) {
            selected = applications[0];
        } else {
            foreach (string candidate in applications) {
                string candidateTarget = ini.GetString(candidate, "Target", null);
                if (candidateTarget != null) {
                    // string.Equals is ordinal and case-sensitive, and the first match wins.
                    // Sections without a Target key are skipped, and a null target never matches.
                    if (candidateTarget.Equals(target)) {
                        selected = candidate;
                        break;
                    }
                }
            }
        }
        if (selected == null) {
            return null;
        }
        // ApplicationDriveType is filled from the AppId key here. The value of the ApplicationN
        // key also serves as the section name and becomes FileName.
        info.ApplicationDriveType = ini.GetString(selected, "AppId", null);
        info.ApplicationFwId = ini.GetString(selected, "FW_ID", null);
        info.FileName = selected;
        return info;
    }
    public static ApplicationInfo ReadApplicationInfo(IArchive archive, int applicationNumber = 1) {
        bool inApplicationSection = false;
        ApplicationInfo info = new ApplicationInfo();
        using (StreamReader reader = new StreamReader(new MemoryStream(archive.GetEntry("VCNINFO.INI").Content))) {
            while (!reader.EndOfStream) {
                string line = reader.ReadLine();
                if (line != null) {
                    // Strips stray carriage returns, so a line ending in CRLF still matches the
                    // prefixes.
                    line = line.Replace("\r", "");
                    // Only the first ApplicationN= line is kept. For example, with
                    // applicationNumber 2 the line "Application2=FOO" gives FileName "FOO".
                    // "Application10=" does not match number 1, because the character after the 1
                    // must be '='.
                    if (line.StartsWith(string.Format("Application{0}=", applicationNumber))) {
                        if (info.FileName == null) {
                            info.FileName = line.Replace(string.Format("Application{0}=", applicationNumber), ""); continue;
                        }
                    }
                    // The flag is never cleared. After the section header is seen, the first
                    // Target= and FW_ID= lines anywhere below it are taken, and lines above the
                    // header are ignored.
                    if (line.Contains(string.Format("[{0}]", info.FileName))) {
                        inApplicationSection = true; continue;
                    }
                    if (inApplicationSection) {
                        if (line.StartsWith("Target=")) {
                            if (info.ApplicationDriveType == null) {
                                info.ApplicationDriveType = line.Replace("\r", "").Replace("Target=", "");
                            }
                        }
                        if (line.StartsWith("FW_ID=")) {
                            if (info.ApplicationFwId == null) {
                                info.ApplicationFwId = line.Replace("\r", "").Replace("FW_ID=", "");
                            }
                        }
                    }
                }
            }
        }
        return info;
    }
}
}
