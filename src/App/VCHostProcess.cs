namespace WelbeLio.App
{
    /// <summary>
    /// The host processes, named as in MiteVelStrings' APP_ ids and Features.xml's Process attribute.
    /// </summary>
    public enum VCHostProcess
    {
        PELVOVANShell,
        VCSystemTray,
        VCAdmin,
        VCAgent
    }
}
