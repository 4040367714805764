using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BailoutExtreme
{

    /// <summary>
    /// The type of money a block holds: bills, coins, and gold
    /// </summary>
    public enum MoneyType
    {
        /// <summary>
        /// Bill is 0, so an unset MoneyType is Bill, not Unknown.
        /// </summary>
        Bill,
        Coins,
        Gold,
        Unknown
    };

}
