namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// Named after the sound assets the host plays.
    /// </summary>
    public enum SoundEffectType
    {
        ui_button,
        ui_dialog_collapse,
        ui_dialog_expand,
        ui_off,
        ui_on
    }
}
