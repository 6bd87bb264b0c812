// The HUD's soul count and deposit cooldown, kept so that they can be read.
public class UIManager
{
    public static readonly UIManager Instance = new UIManager();

    public int SoulCount { get; private set; }
    public int DepositCooldownMilliseconds { get; private set; }

    public void SetSoulCount(int soulCount)
    {
        SoulCount = soulCount;
    }

    public void SetDepositCooldown(int milliseconds)
    {
        DepositCooldownMilliseconds = milliseconds;
    }
}
