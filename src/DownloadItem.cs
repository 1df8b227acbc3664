/*
 * Describes one file to fetch and install: its source link, optional target name and version, the
 * cache path it was saved to and the path it will be copied to. Completion is judged only by the
 * cache file existing.
 */
using System;

namespace DorriRel
{
    class DownloadItem
    {
        public DownloadItem(string downloadLink, string rename, string fileVersion)
        {
            DownloadLink = downloadLink;
            Rename = rename;
            // Parsing with Version throws on null or malformed text such as "1.x".
            FileVersion = new Version(fileVersion);
        }

        public Version FileVersion{ get; private set; }
        public string DownloadLink { get; private set; }
        public string Rename { get; private set; }
        public string TempPath { get; set; }
        public string FinalPath { get; set; }

        public bool IsFinish
        {
            get
            {
                return !string.IsNullOrEmpty(TempPath)
                    && System.IO.File.Exists(TempPath);
            }
        }

        public override string ToString()
        {
            return string.Format(
                "FileVersion: {0}, DownloadLink: {1}, Rename: {2}, TempPath: {3}, FinalPath: {4}", 
                FileVersion,
                DownloadLink, 
                Rename, 
                TempPath, 
                FinalPath);
        }
    }
}
