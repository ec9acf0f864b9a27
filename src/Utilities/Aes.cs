using System;
using System.IO;

namespace WelbeLio.Utilities
{
    /// <summary>
    /// Features.xml is kept encrypted so that a reader cannot see it. This source holds no decoder,
    /// so decrypting is not supported; FeaturesLoader logs the failure and loads no features.
    /// </summary>
    public static class Aes
    {
        public static void DecryptFile(string path, ref MemoryStream stream)
        {
            throw new NotSupportedException("No decoder for " + path + " is part of this source.");
        }
    }
}
