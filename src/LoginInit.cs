/*
 * The keys the save layer works with: the two checksum keys that Common.EncryptNumber and
 * IsNumberAccordFormula mix into stored numbers, and the prefix MyPlayerPref puts before every key.
 * ClientMain fills them at boot and CCloundManager refills them after a cloud restore.
 */
public class LoginInit
{
    public static int GameGuardkey1 = 0;

    public static int GameGuardkey2 = 0;

    public static string EncryptionKey = string.Empty;
}
