namespace DCAppUI
{
    /// <summary>
    /// The kind of profile chosen on the first page of the new-profile wizard, in the order of the
    /// names that DCUIHelper.GetStringProfileType returns.
    /// </summary>
    public enum ProfileType
    {
        Auto,
        Manual,
        Adhoc
    }
}
