/// <summary>
/// Lets a boss turn its boss area on or off.
/// </summary>
public interface IBoss
{
    void SetEnableBossArea(bool enable);
}
