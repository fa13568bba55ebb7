namespace cyvino
{
    /// <summary>
    /// Sounds of the dragon game, valued as their slots in GameController.audios (see the slot list
    /// there): the sword flight uses the attack sound, a poison tick the hit sound, a picked-up
    /// bottle the eat-pill sound, and each attack pill its own element's sound.
    /// </summary>
    public enum AudioType
    {
        feixing = 7,
        du = 11,
        pick = 12,
        huo = 8,
        lei = 9,
        zise = 10,
    }
}
