namespace TelnoNia {
    /// <summary>
    /// Selectable editor themes; each is expected to map to one ScintillaTheme value.
    /// </summary>
    public enum ScintillaThemes {
        PAULYP,
        DARKJUSTICE,
        PROGRAMMERSHAZE,
        BLUETHUNDER,
        ROWSDOWER
    }
}
