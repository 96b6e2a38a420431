namespace DCAppUI.Wizard
{
    /// <summary>
    /// Which edge of a Seperator carries the etched line. None, the default, draws nothing.
    /// </summary>
    public enum EtchEdge
    {
        None,
        Top,
        Bottom
    }
}
