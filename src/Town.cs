namespace BailoutExtreme
{
    /// <summary>
    /// The player's town; nothing reads from it yet.
    /// </summary>
    public class Town
    {
    }
}
