namespace zalvoLix.Utl3Lib
{
    // Placeholder until the bootloader issue: TODO replace.
    public class UtlBootloader0100 : UtlDevice.UtlDevice0200
    {
    }
}
