/*
 * Cross-module event carrying UpdateSoftware entries, each holding an id, paths, a version and an
 * update flag.
 */
using System;
using System.Collections.Generic;

namespace WelbeLio.PubSub
{
    public class MessageInfoXME : WelbeLio.App.ICrossModuleEvent
    {
        /// <summary>
        /// No list is created here, so it stays null until a publisher assigns one.
        /// </summary>
        public List<UpdateSoftware> SoftwareList { get; set; }
        public string EventTarget { get; set; }
    }

    public class UpdateSoftware
    {
        public string SMID { get; set; }
        public string IconPath { get; set; }
        public string XSMDFPath { get; set; }
        public string Version { get; set; }

        public bool UpdateFlag { get; set; }
    }
}
