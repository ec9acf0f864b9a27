using System;

namespace WelbeLio.Utilities
{
    public class VCCommonFunc
    {
        public bool IsWin10orLaterSystem()
        {
            return Environment.OSVersion.Version.Major >= 10;
        }
    }
}
