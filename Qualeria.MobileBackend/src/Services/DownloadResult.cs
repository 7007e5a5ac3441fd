using System;
using System.Collections.Generic;

namespace Qualeria.MobileBackend.Services
{

    /// <summary>
    /// Outcome of a download pass: a success flag, the attachment names fetched, the start time and
    /// a message.
    /// </summary>
    public class DownloadResult
    {
        public bool Succeeded { get; set; }

        public List<string> DownloadedAttachments { get; set; }

        public DateTime StartTime { get; set; }

        public string Message { get; set; }

        public DownloadResult()
        {
            // The list starts empty, so callers can enumerate it even when the pass failed.
            DownloadedAttachments = new List<string>();
        }
    }
}
