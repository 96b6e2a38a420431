namespace DCAppUI.AAPCUVista
{
    /// <summary>
    /// The radio button's look in the AP status panel; each value is the index of its image in
    /// imageListRadio (OFF first, then ON).
    /// </summary>
    public enum WifiRadioState
    {
        Off = 0,
        On = 1
    }
}
