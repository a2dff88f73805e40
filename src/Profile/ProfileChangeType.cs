namespace OA.Common.Profile
{
    /// <summary>
    /// What a profile's Changing and Changed events report.
    /// </summary>
    internal enum ProfileChangeType
    {
        Other,
        SetValue
    }
}
